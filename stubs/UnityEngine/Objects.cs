// Stand-in for the game engine's objects (UnityEngine): Object, GameObject, Component, Transform,
// MonoBehaviour, ScriptableObject and the inspector attributes, written for this project's scripts.
// A destroyed object compares equal to null, as in the engine.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        string own_name;
        internal bool destroyed;

        public virtual string name { get => own_name; set => own_name = value; }

        public static bool operator == (Object a, Object b) {
            bool a_null = a is null || a.destroyed, b_null = b is null || b.destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals (a, b);
        }
        public static bool operator != (Object a, Object b) => !(a == b);
        public static implicit operator bool (Object o) => o != null;
        public override bool Equals (object o) => o is Object other && this == other;
        public override int GetHashCode () => base.GetHashCode ();

        public static GameObject Instantiate (GameObject original, Vector3 position, Quaternion rotation) {
            GameObject copy = Engine.Copy (original, null);
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Awaken (copy);
            return copy;
        }

        public static GameObject Instantiate (GameObject original, Transform parent) {
            GameObject copy = Engine.Copy (original, parent);
            copy.name += "(Clone)";
            Engine.Awaken (copy);
            return copy;
        }

        public static void Destroy (Object obj, float t = 0f) => Engine.Destroy (obj, t);

        public static void DontDestroyOnLoad (Object target) {
            Transform t = target is Component c ? c.transform : ((GameObject) target).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.kept = true;
        }

        public static Object FindObjectOfType (Type type) =>
            Engine.Active ().SelectMany (g => g.components).FirstOrDefault (c => type.IsInstanceOfType (c));

        internal Object Duplicate () => (Object) MemberwiseClone ();
    }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component> ();
        internal bool activeSelf = true, kept;

        public Transform transform { get; }

        public GameObject (string name) {
            this.name = name;
            transform = AddComponent<Transform> ();
            if (!Engine.making_asset) Engine.live.Add (this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive (bool value) => Engine.SetActive (this, value);

        public T GetComponent<T> () where T : Component => components.OfType<T> ().FirstOrDefault ();

        /// <summary>
        /// Unity calls Awake at once on a MonoBehaviour added to an active object. Here the
        /// component is only listed, with no Awake or activation.
        /// </summary>
        public T AddComponent<T> () where T : Component, new () {
            T c = new T ();
            c.gameObject = this;
            components.Add (c);
            return c;
        }

        /// <summary>
        /// Matches whole names only. Unity treats a name containing '/' as a path down the
        /// hierarchy, which here finds nothing unless an object carries that exact name.
        /// </summary>
        public static GameObject Find (string name) => Engine.Active ().FirstOrDefault (g => g.name == name);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T> () where T : Component => gameObject.GetComponent<T> ();

        public T GetComponentInChildren<T> () where T : Component {
            if (!gameObject.activeInHierarchy) return null;
            return GetComponent<T> () ?? transform.children.Select (c => c.GetComponentInChildren<T> ()).FirstOrDefault (c => c != null);
        }

        public T GetComponentInParent<T> () where T : Component {
            for (Transform t = transform; t != null; t = t.parent) {
                T c = t.GetComponent<T> ();
                if (c != null) return c;
            }
            return null;
        }
    }

    public class Transform : Component {
        Transform parent_own;
        internal readonly List<Transform> children = new List<Transform> ();

        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>Setting it keeps the world pose.</summary>
        public Transform parent {
            get => parent_own;
            set {
                Vector3 p = position;
                Quaternion r = rotation;
                parent_own?.children.Remove (this);
                parent_own = value;
                value?.children.Add (this);
                position = p;
                rotation = r;
            }
        }

        /// <summary>Attaches with the local pose kept, as when built or copied under a parent.</summary>
        internal void Attach (Transform p) {
            parent_own = p;
            p.children.Add (this);
        }

        public Vector3 position {
            get => parent_own == null ? localPosition : parent_own.position + parent_own.rotation * localPosition;
            set => localPosition = parent_own == null ? value : Quaternion.Inverse (parent_own.rotation) * (value - parent_own.position);
        }

        public Quaternion rotation {
            get => parent_own == null ? localRotation : parent_own.rotation * localRotation;
            set => localRotation = parent_own == null ? value : Quaternion.Inverse (parent_own.rotation) * value;
        }

        public Vector3 forward => rotation * Vector3.forward;
        public int childCount => children.Count;
        public Transform GetChild (int index) => children [index];
        /// <summary>
        /// Looks at direct children for an exact name. Unity's Transform.Find also follows a
        /// '/'-separated path down several levels.
        /// </summary>
        public Transform Find (string n) => children.FirstOrDefault (c => c.name == n);

        public void SetAsLastSibling () {
            parent_own?.children.Remove (this);
            parent_own?.children.Add (this);
        }

        /// <summary>A zero direction leaves the rotation alone.</summary>
        public void LookAt (Vector3 point) {
            Vector3 d = point - position;
            if (d.magnitude > 1e-6f) rotation = Quaternion.LookRotation (d);
        }

        public void Rotate (float x, float y, float z) => localRotation = localRotation * Quaternion.Euler (x, y, z);
    }

    public class MonoBehaviour : Component {
        internal bool awoken, started, enabled_now;

        /// <summary>
        /// Writes to the console, where Unity's print goes through Debug.Log.
        /// </summary>
        public static void print (object message) => Console.WriteLine (message);

        public void StartCoroutine (IEnumerator routine) => Engine.StartCoroutine (this, routine);
    }

    public class ScriptableObject : Object {
        public static T CreateInstance<T> () where T : ScriptableObject, new () => new T ();
    }

    public sealed class SerializeField : Attribute { }

    public sealed class HeaderAttribute : Attribute {
        public HeaderAttribute (string header) { }
    }

    public sealed class RequireComponent : Attribute {
        public RequireComponent (Type type) { }
    }

    public sealed class CreateAssetMenuAttribute : Attribute {
        public string menuName { get; set; }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds (float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame { }
}
