// Stand-in for the game engine's built-in components (UnityEngine): physics bodies and boxes, the
// camera, sprites, sound and the immediate-mode GUI. Nothing is drawn or heard: a sound writes a
// line to standard output and a GUI label is kept for the start's screen dump.
using System;

namespace UnityEngine {
    public class Rigidbody : Component {
        public bool useGravity = true;
        public Vector3 velocity;
        internal Vector3 force;

        /// <summary>Mass 1: the force changes the velocity at the next physics step.</summary>
        public void AddForce (Vector3 f) => force += f;
    }

    /// <summary>Every box acts as a trigger.</summary>
    public class Collider : Component {
        internal virtual bool Overlaps (Collider other) => false;
    }

    /// <summary>An axis-aligned box of the given size around the object's position.</summary>
    public class BoxCollider : Collider {
        public Vector3 size = new Vector3 (1, 1, 1);

        internal override bool Overlaps (Collider other) {
            if (!(other is BoxCollider box)) return false;
            Vector3 d = transform.position - box.transform.position;
            return Math.Abs (d.x) * 2 < size.x + box.size.x && Math.Abs (d.y) * 2 < size.y + box.size.y
                && Math.Abs (d.z) * 2 < size.z + box.size.z;
        }
    }

    public class Camera : Component {
        const float field_of_view = 60f;

        public static Camera main => (Camera) FindObjectOfType (typeof (Camera));

        /// <summary>A plain perspective projection; z is the depth in front of the camera.</summary>
        public Vector3 WorldToScreenPoint (Vector3 p) {
            Vector3 local = Quaternion.Inverse (transform.rotation) * (p - transform.position);
            float depth = Math.Max (local.z, 0.01f);
            float f = Screen.height / 2f / (float) Math.Tan (field_of_view * Math.PI / 360);
            return new Vector3 (Screen.width / 2f + local.x / depth * f, Screen.height / 2f + local.y / depth * f, local.z);
        }
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioSource : Component {
        public float volume = 1f, pitch = 1f;

        public void Play () => Console.WriteLine (FormattableString.Invariant ($"sound {name} pitch {pitch:0.00} volume {volume:0.00}"));
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState {
        public Color textColor;
    }

    public class GUIStyle {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState ();
    }

    public static class GUI {
        public static void Label (Rect position, string text, GUIStyle style) => Engine.labels.Add (text);
    }
}
