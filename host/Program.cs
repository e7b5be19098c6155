using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. It loads the Logo scene, then runs frames as the typed commands
/// on standard input ask, and shows the screen as text.
/// </summary>
static class Program {
    static int Main (string [] args) {
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        if (args.Length != 1) {
            Console.Error.WriteLine ("usage: host PREFS_FILE");
            return 2;
        }
        Scenes.Register ();
        Engine.Boot (args [0]);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine ()) != null) {
            if (line.Trim ().Length == 0) continue;
            Console.WriteLine ("> " + line.Trim ());
            Run (line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries));
        }
        Engine.Quit ();
        return 0;
    }

    static float Number (string s) => float.Parse (s, CultureInfo.InvariantCulture);

    static void Run (string [] words) {
        switch (words [0]) {
            case "wait":
                for (int i = (int) Math.Round (Number (words [1]) / Engine.Step); i > 0 && !Engine.QuitRequested; i--) Engine.Frame ();
                break;
            case "press":
                Input.mousePosition = new Vector3 (Number (words [1]), Number (words [2]));
                Input.mouse_down = Input.mouse_held = true;
                Engine.Frame ();
                Input.mouse_down = false;
                break;
            case "move":
                Input.mouse_delta = new Vector2 (Number (words [1]), Number (words [2]));
                Input.mousePosition += Input.mouse_delta;
                Engine.Frame ();
                Input.mouse_delta = new Vector2 (0, 0);
                break;
            case "release":
                Input.mouse_held = false;
                Input.mouse_up = true;
                Engine.Frame ();
                Input.mouse_up = false;
                break;
            case "key":
                Input.key_down = Enum.Parse<KeyCode> (words [1]);
                Engine.Frame ();
                Input.key_down = null;
                break;
            case "click":
                Click (words [1]);
                break;
            case "show":
                Show ();
                break;
            case "quit":
                Application.Quit ();
                break;
            default:
                Console.WriteLine ("unknown command: " + words [0]);
                break;
        }
    }

    static Transform Find (string path) {
        string [] names = path.Split ('/');
        Transform t = Engine.Roots.FirstOrDefault (g => g.name == names [0] && g.activeInHierarchy)?.transform;
        foreach (string name in names.Skip (1)) t = t?.Find (name);
        return t;
    }

    static void Click (string path) {
        Transform t = Find (path);
        Button button = t?.GetComponent<Button> ();
        if (button == null || !t.gameObject.activeInHierarchy) Console.WriteLine ("no active button " + path);
        else if (!button.interactable) Console.WriteLine ("button " + path + " is not interactable");
        else {
            button.onClick.Invoke ();
            Engine.Frame ();
        }
    }

    static void Show () {
        Console.WriteLine ($"scene {SceneManager.GetActiveScene ().name}, time {Time.time:0.00}, timeScale {Time.timeScale}");
        foreach (GameObject root in Engine.Roots) Show (root.transform, root.name);
        foreach (string label in Engine.labels) Console.WriteLine ("gui: " + label);
    }

    static void Show (Transform t, string path) {
        if (!t.gameObject.activeInHierarchy) return;
        Text text = t.GetComponent<Text> ();
        if (text != null) Console.WriteLine ($"{path}: text \"{text.text.Replace ("\n", "\\n")}\"");
        Image image = t.GetComponent<Image> ();
        Button button = t.GetComponent<Button> ();
        if (button != null) Console.WriteLine ($"{path}: button, {(button.interactable ? "interactable" : "not interactable")}");
        else if (image != null)
            Console.WriteLine ($"{path}: image {image.sprite?.name ?? "none"} {image.color} fill {image.fillAmount:0.00} angles {t.rotation.eulerAngles}");
        SpriteRenderer sprite = t.GetComponent<SpriteRenderer> ();
        if (sprite != null)
            Console.WriteLine ($"{path}: sprite {sprite.sprite?.name ?? "none"} {sprite.color} at {t.position} angles {t.rotation.eulerAngles}");
        for (int i = 0; i < t.childCount; i++) Show (t.GetChild (i), path + "/" + t.GetChild (i).name);
    }
}
