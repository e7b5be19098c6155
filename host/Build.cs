using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a scene's inspector holds: objects, their components and the values of serialized fields.
/// </summary>
static class Build {
    public static GameObject Obj (string name, Transform parent = null, bool active = true) {
        var g = new GameObject (name);
        if (parent != null) {
            g.transform.parent = parent;
            g.transform.localPosition = Vector3.zero;
            g.transform.localRotation = Quaternion.identity;
        }
        if (!active) g.SetActive (false);
        return g;
    }

    public static GameObject Obj (string name, Vector3 position, Transform parent = null) {
        GameObject g = Obj (name, parent);
        g.transform.localPosition = position;
        return g;
    }

    /// <summary>Sets a serialized field, private or public, as the inspector does.</summary>
    public static T Set<T> (this T target, string field, object value) {
        FieldInfo info = target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
            ?? throw new MissingFieldException (target.GetType ().Name, field);
        info.SetValue (target, value);
        return target;
    }

    public static Text Text (string name, Transform parent, string text = "") {
        Text t = Obj (name, parent).AddComponent<Text> ();
        t.text = text;
        return t;
    }

    public static Image Image (string name, Transform parent, bool active = true) {
        Image image = Obj (name, parent, active).AddComponent<Image> ();
        image.sprite = Blank (name);
        return image;
    }

    /// <summary>A button whose click calls the handlers wired to it, and plays the click sound.</summary>
    public static Button Button (string name, Transform parent, params Action [] handlers) {
        GameObject g = Obj (name, parent);
        g.AddComponent<Image> ();
        Button b = g.AddComponent<Button> ();
        foreach (Action handler in handlers) b.onClick.AddListener (handler);
        b.onClick.AddListener (() => AudioController.Instance.PlayButtonSound ());
        return b;
    }

    /// <summary>Missing art: a blank sprite.</summary>
    public static Sprite Blank (string name) => new Sprite { name = name };

    public static T Data<T> (string name, Action<T> fill) where T : ScriptableObject, new () {
        T data = ScriptableObject.CreateInstance<T> ();
        data.name = name;
        fill (data);
        return data;
    }

    public static GameObject Prefab (string name) {
        GameObject g = Engine.Asset (name);
        g.AddComponent<SpriteRenderer> ().sprite = Blank (name);
        return g;
    }
}
