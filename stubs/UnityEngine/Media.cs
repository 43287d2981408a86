// Stand-in for the Unity engine (not Unity's code): materials, textures, sprites, cameras, canvases,
// particles, sound and animation. They hold their values; nothing is drawn or played. An Animator records
// its parameters and state, and sends the animation events that the host names.
using System;
using System.Collections.Generic;

namespace UnityEngine {

    public class Shader : Object {
        /// <summary>
        /// Any name gives a new Shader in this stub, unlike Unity, whose Shader.Find gives null
        /// when no shader of that name exists.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }

        /// <summary>
        /// In this stub pixelsPerUnit is ignored and the sprite is the same as the three-argument
        /// overload's, unlike Unity, which uses it to size the sprite in world units.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
    }

    public class Material : Object {
        readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader ?? Shader.Find("Standard"); }

        public Material(Material source) {
            shader = source.shader;
            name = source.name;
            properties = new Dictionary<string, object>(source.properties);
            color = source.color;
            mainTexture = source.mainTexture;
            mainTextureOffset = source.mainTextureOffset;
            mainTextureScale = source.mainTextureScale;
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;
        public Texture mainTexture { get; set; }
        public Vector2 mainTextureOffset { get; set; }
        public Vector2 mainTextureScale { get; set; } = new Vector2(1, 1);

        public void SetFloat(string property, float value) { properties[property] = value; }
        public void SetColor(string property, Color value) { properties[property] = value; }
        public void SetTexture(string property, Texture value) { properties[property] = value; }
    }

    public class Renderer : Component {
        Material[] shared = new Material[0];
        bool instanced;
        public bool enabled { get; set; } = true;
        public Material[] sharedMaterials { get { return (Material[])shared.Clone(); } set { shared = (Material[])(value ?? new Material[0]).Clone(); instanced = false; } }

        /// <summary>The renderer's own copies of its materials, made on first use; a copy of the array.</summary>
        public Material[] materials {
            get {
                if (!instanced) {
                    shared = System.Array.ConvertAll(shared, m => m == null ? null : new Material(m) { name = m.name + " (Instance)" });
                    instanced = true;
                }
                return (Material[])shared.Clone();
            }
            set { shared = (Material[])(value ?? new Material[0]).Clone(); instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Camera : Behaviour {
        /// <summary>
        /// In this stub Camera.main gives the first Camera that FindObjectOfType finds, unlike
        /// Unity, which gives the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }
        public float aspect { get; set; } = 9f / 16f;
    }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour {
        public RenderMode renderMode { get; set; }
        public Camera worldCamera { get; set; }
    }

    public class CanvasGroup : Behaviour {
        public float alpha { get; set; } = 1f;
        public bool interactable { get; set; } = true;
    }

    public static class RectTransformUtility {
        /// <summary>
        /// In this stub the camera is ignored and the world x and y are returned unchanged, unlike
        /// Unity, which projects the point through the camera.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) { return new Vector2(worldPoint.x, worldPoint.y); }
    }

    public class TextMesh : Component {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    [Serializable]
    public struct GradientColorKey {
        public Color color;
        public float time;
        public GradientColorKey(Color col, float time) { color = col; this.time = time; }
    }

    [Serializable]
    public struct GradientAlphaKey {
        public float alpha, time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }

    [Serializable]
    public class Gradient {
        public GradientColorKey[] colorKeys = new GradientColorKey[0];
        public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
        public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
    }

    public class ParticleSystem : Component {
        readonly ColorOverLifetimeModule colorModule = new ColorOverLifetimeModule();
        readonly MainModule mainModule = new MainModule();

        public Color startColor { get { return mainModule.startColor.color; } set { mainModule.startColor = value; } }
        public ColorOverLifetimeModule colorOverLifetime { get { return colorModule; } }
        public MainModule main { get { return mainModule; } }

        /// <summary>
        /// In this stub Emit does nothing, unlike Unity, which emits count particles at once.
        /// </summary>
        public void Emit(int count) { }


        public struct MinMaxGradient {
            public Color color;
            public Gradient gradient;
            public static implicit operator MinMaxGradient(Color c) { return new MinMaxGradient { color = c }; }
            public static implicit operator MinMaxGradient(Gradient g) { return new MinMaxGradient { gradient = g }; }
        }

        // Modules are structs in Unity that write through to the system; classes here do the same.
        public class ColorOverLifetimeModule {
            public bool enabled { get; set; }
            public MinMaxGradient color { get; set; }
        }

        public class MainModule {
            public MinMaxGradient startColor { get; set; } = Color.white;
        }
    }

    public class AudioClip : Object {
        /// <summary>
        /// In this stub every clip's length is 1, unlike Unity, which gives the clip's length in
        /// seconds.
        /// </summary>
        public float length { get { return 1f; } }
    }

    public class AudioSource : Behaviour {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float time { get; set; }
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        /// <summary>
        /// In this stub the delay is ignored and isPlaying is set at once, unlike Unity, which
        /// starts the sound after the delay.
        /// </summary>
        public void PlayDelayed(float delay) { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class RuntimeAnimatorController : Object { }

    public class Animator : Behaviour {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }
        /// <summary>The last state played (the stand-in's own record).</summary>
        public string state { get; private set; } = "";

        /// <summary>Setting a bool sends the events named for it (the clip it starts); an integer those named NAME=VALUE.</summary>
        public void SetBool(string name, bool value) {
            parameters[name] = value;
            if (value) SendEvent(name);
        }

        public void SetInteger(string name, int value) {
            parameters[name] = value;
            SendEvent(name + "=" + value);
        }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public void ResetTrigger(string name) { parameters.Remove(name); }

        public void SetTrigger(string name) {
            parameters[name] = true;
            SendEvent(name);
        }

        public void Play(string stateName) { Play(stateName, -1, 0f); }
        public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }

        public void Play(string stateName, int layer, float normalizedTime) {
            state = stateName;
            SendEvent(stateName);
            int play = ++plays;
            GameObject target = gameObject;
            if (Host.clipsThatHide.TryGetValue(stateName, out float length))
                Runtime.Schedule(() => { if (target && play == plays) target.SetActive(false); }, length);
        }

        int plays;

        /// <summary>The state an enabled Animator starts in when it is enabled or its object shown (the stand-in's own: the host names it).</summary>
        public string defaultState { get; set; }

        internal override void EnabledChanged() {
            if (enabled && defaultState != null) Play(defaultState);
        }

        void SendEvent(string key) {
            if (!Host.animationEvents.TryGetValue(key, out List<(string method, float delay, object arg)> events)) return;
            GameObject target = gameObject;
            foreach ((string method, float delay, object arg) ev in events)
                Runtime.Schedule(() => { if (target) target.SendMessage(ev.method, ev.arg, SendMessageOptions.DontRequireReceiver); }, ev.delay);
        }
    }

    public class Animation : Behaviour {
        /// <summary>
        /// In this stub Play always returns true, unlike Unity, which returns false when there is
        /// no default clip to play.
        /// </summary>
        public bool Play() { return true; }
    }
}
