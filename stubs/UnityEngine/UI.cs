// Stand-in for the Unity engine (not Unity's code): the UI components and the event system. They hold
// their values; nothing is drawn. The event system's selected object is set by whoever taps an object.
using System;

// A namespace the scripts import and use nothing from: one empty marker type, as stubs/Imports does.
namespace UnityEngine.Events { public static class ImportOnly { } }

namespace UnityEngine.EventSystems {

    public class UIBehaviour : MonoBehaviour { }

    public class EventSystem : UIBehaviour {
        static EventSystem currentSystem;
        public static EventSystem current {
            get { return currentSystem ? currentSystem : currentSystem = FindObjectOfType<EventSystem>() ?? new GameObject("EventSystem").AddComponent<EventSystem>(); }
            set { currentSystem = value; }
        }
        public GameObject currentSelectedGameObject { get; private set; }
        public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
    }

    public class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.UI {
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour {
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class Image : MaskableGraphic {
        public Sprite sprite { get; set; }
        public float fillAmount { get; set; } = 1f;
    }

    [Serializable]
    public struct SpriteState {
        public Sprite pressedSprite { get; set; }
    }

    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
    }

    public class Button : Selectable { }

    public class Toggle : Selectable {
        public bool isOn { get; set; }
    }

    public class InputField : Selectable {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
    }

    public class ScrollRect : UIBehaviour {
        public bool vertical { get; set; } = true;
    }
}
