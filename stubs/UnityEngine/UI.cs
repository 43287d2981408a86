// Stand-in for the Unity engine (not Unity's code): the UI components, UnityEvent and the event system.
// They hold their values; nothing is drawn. A button's onClick runs its listeners when invoked.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events {

    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent {
        List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0> {
        List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) { listeners.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in listeners.ToArray()) a(arg0); }
    }
}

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
    using UnityEngine.Events;
    using UnityEngine.EventSystems;

    public class Graphic : UIBehaviour {
        public Color color { get; set; } = Color.white;
        public Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic {
        string value = "";
        public string text { get { return value; } set { this.value = value ?? ""; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : MaskableGraphic {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return sprite; } set { sprite = value; } }
        public Type type { get; set; }
        public float fillAmount { get; set; } = 1f;
        public bool preserveAspect { get; set; }
    }

    public class RawImage : MaskableGraphic {
        public Texture texture { get; set; }
    }

    [Serializable]
    public struct SpriteState {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour {
        public bool interactable { get; set; } = true;
        public SpriteState spriteState { get; set; }
        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image ?? GetComponent<Image>(); } set { targetGraphic = value; } }
    }

    public class Button : Selectable {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }
        bool on;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public bool isOn {
            get { return on; }
            set { if (on == value) return; on = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }
        string value = "";
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public string text {
            get { return value; }
            set { if (this.value == (value ?? "")) return; this.value = value ?? ""; onValueChanged.Invoke(this.value); }
        }
    }

    public class ScrollRect : UIBehaviour {
        public bool vertical { get; set; } = true;
        public bool horizontal { get; set; } = true;
        public RectTransform content { get; set; }
    }
}
