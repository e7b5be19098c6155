// Stand-in for the game engine's UI components (UnityEngine.UI): the start reads them for its screen
// dump and clicks the buttons.
using System;
using System.Collections.Generic;

namespace UnityEngine.UI {
    public class Text : Component {
        public string text = "";
    }

    public class Image : Component {
        public Sprite sprite;
        public Color color = Color.white;
        public float fillAmount = 1f;
    }

    public class Button : Component {
        public bool interactable = true;
        public ButtonClickedEvent onClick = new ButtonClickedEvent ();

        public class ButtonClickedEvent {
            readonly List<Action> listeners = new List<Action> ();

            public void AddListener (Action call) => listeners.Add (call);

            public void Invoke () {
                foreach (Action call in listeners.ToArray ()) call ();
            }
        }
    }
}
