// Stand-in for the Unity engine (not Unity's code). Host is the stand-in's own API, not Unity API: what the
// Unity player and the scene files do. The example host and the tests use it to register scenes, prefabs and
// animation events, to advance simulated time, to press keys and to print the live hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine {

    public static class Host {
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<string, List<(string method, float delay, object arg)>> animationEvents = new Dictionary<string, List<(string, float, object)>>();
        internal static readonly Dictionary<string, float> clipsThatHide = new Dictionary<string, float>();

        /// <summary>Exceptions thrown by the game's code since the last Reset (the engine logs them and goes on).</summary>
        public static IReadOnlyList<Exception> Exceptions { get { return Runtime.errors; } }

        /// <summary>Destroys everything and forgets the tables, the time and the loaded preferences.</summary>
        public static void Reset() {
            Runtime.Reset();
            prefabBuilders.Clear();
            prefabs.Clear();
            animationEvents.Clear();
            clipsThatHide.Clear();
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reload();
            HasQuit = false;
        }

        /// <summary>Adds a scene to the table: build adds its root components (with Add).</summary>
        public static void Scene(string name, Action build) {
            if (!Runtime.sceneOrder.Contains(name)) Runtime.sceneOrder.Add(name);
            Runtime.scenes[name] = build;
        }

        /// <summary>Adds a prefab that Resources.Load returns under path: build makes it (with Add) the first time.</summary>
        public static void Prefab(string path, Func<GameObject> build) {
            prefabBuilders[path] = build;
            prefabs.Remove(path);
        }

        /// <summary>When an Animator plays the state or sets the trigger, the method is sent to its object after delay seconds,
        /// with the argument if one is given (a clip may have several events).</summary>
        public static void AnimationEvent(string stateOrTrigger, string method, float delay = 0f, object argument = null) {
            if (!animationEvents.ContainsKey(stateOrTrigger)) animationEvents[stateOrTrigger] = new List<(string, float, object)>();
            animationEvents[stateOrTrigger].Add((method, delay, argument));
        }

        /// <summary>The clip of the state animates its object's active state off as it ends, length seconds after it starts.</summary>
        public static void ClipHidesItsObject(string state, float length) {
            clipsThatHide[state] = length;
        }

        /// <summary>Adds a root object with the component, as a scene file holds it, and fills its serialized fields (the wiring).</summary>
        public static T Add<T>(string name = null) where T : Component {
            GameObject go = new GameObject(name ?? typeof(T).Name);
            T component = go.AddComponent<T>();
            Wiring.Wire(component, 0);
            return component;
        }

        /// <summary>Fills the serialized fields of a component added without wiring (after the objects they point at).</summary>
        public static void Wire(Component component) { Wiring.Wire(component, 0); }

        /// <summary>Adds the component to an existing object and wires it.</summary>
        public static T Add<T>(GameObject go) where T : Component {
            T component = go.AddComponent<T>();
            Wiring.Wire(component, 0);
            return component;
        }

        /// <summary>The live components of the type, active or not.</summary>
        public static List<T> All<T>() {
            return Runtime.LiveObjects().SelectMany(g => g.components).OfType<T>().ToList();
        }

        /// <summary>Loads the first scene.</summary>
        public static void Start(string scene) { Runtime.DoLoad(scene); }

        public static string ActiveScene { get { return Runtime.ActiveScene; } }

        /// <summary>Runs one frame.</summary>
        public static void Step() { Runtime.Step(); }

        /// <summary>Runs frames until the simulated time has advanced by seconds.</summary>
        public static void Run(float seconds) {
            int frames = Math.Max(1, (int)Math.Round(seconds * Time.FramesPerSecond));
            for (int i = 0; i < frames; i++) Runtime.Step();
        }

        /// <summary>Runs the action in a frame of its own, as a button's click does.</summary>
        public static void Call(Action action) {
            Runtime.NextFrame(action);
            Runtime.Step();
        }

        /// <summary>Holds the key down during the next frame.</summary>
        public static void PressKey(KeyCode key) { Input.Press(key); }

        /// <summary>Sends OnApplicationQuit to every live behaviour.</summary>
        public static void Quit() { Runtime.Broadcast("OnApplicationQuit"); }

        /// <summary>Whether the game has called Application.Quit: the player closes.</summary>
        public static bool HasQuit { get; internal set; }

        /// <summary>A finger swipes from one screen point to another: it touches, moves and lifts, a frame each.</summary>
        public static void Swipe(Vector2 from, Vector2 to) {
            Input.Touch(new Touch { position = from, phase = TouchPhase.Began });
            Input.Touch(new Touch { position = to, deltaPosition = to - from, phase = TouchPhase.Moved });
            Input.Touch(new Touch { position = to, phase = TouchPhase.Ended });
            for (int i = 0; i < 3; i++) Runtime.Step();
        }

        /// <summary>Sends OnApplicationPause to every live behaviour.</summary>
        public static void Pause(bool paused) { Runtime.Broadcast("OnApplicationPause", paused); }

        /// <summary>The live object of the type (active ones first).</summary>
        public static T Find<T>() where T : Object { return (T)Find(typeof(T)); }

        public static Object Find(Type type) { return FindAll(type).FirstOrDefault(); }

        /// <summary>The live components of the type: the active ones in Show's order, then the inactive ones.</summary>
        public static List<Component> FindAll(Type type) {
            List<GameObject> live = Runtime.LiveObjects();
            return live.Where(g => g.activeInHierarchy).Concat(live.Where(g => !g.activeInHierarchy)).SelectMany(g => g.components)
                .Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToList();
        }

        /// <summary>The live active objects with their texts, input fields, toggles and button states; a game component of
        /// which several of its type are active shows its index among them ([TYPE#N]), and describe may add to a component.</summary>
        public static string Show(Func<Component, string> describe = null) {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("scene " + Runtime.ActiveScene);
            Dictionary<Component, int> index = new Dictionary<Component, int>();
            foreach (IGrouping<Type, Component> group in Runtime.LiveObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components)
                    .Where(c => !c.destroyed && c.GetType().Assembly != typeof(Object).Assembly).GroupBy(c => c.GetType())) {
                List<Component> all = group.ToList();
                if (all.Count > 1) for (int i = 0; i < all.Count; i++) index[all[i]] = i;
            }
            foreach (GameObject root in Runtime.LiveRoots()) Show(root.transform, 0, sb, index, describe);
            return sb.ToString();
        }

        static void Show(Transform t, int depth, StringBuilder sb, Dictionary<Component, int> index, Func<Component, string> describe) {
            GameObject go = t.gameObject;
            if (!go.activeSelf) return;
            sb.Append(' ', depth * 2).Append(go.name);
            foreach (Component c in go.components) {
                if (index.TryGetValue(c, out int i)) sb.Append(" [").Append(c.GetType().Name).Append('#').Append(i).Append(']');
                string described = describe == null ? null : describe(c);
                if (described != null) sb.Append(' ').Append(described);
                switch (c) {
                    case Text text when !string.IsNullOrEmpty(text.text): sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"'); break;
                    case InputField input: sb.Append(" [input \"").Append(input.text).Append("\"]"); break;
                    case Toggle toggle: sb.Append(toggle.isOn ? " [x]" : " [ ]"); break;
                    case Button button: sb.Append(button.interactable ? " [button]" : " [button disabled]"); break;
                }
            }
            sb.AppendLine();
            foreach (Transform child in t.children) Show(child, depth + 1, sb, index, describe);
        }

        internal static GameObject LoadPrefab(string path) {
            if (prefabs.TryGetValue(path, out GameObject cached) && cached) return cached;
            if (!prefabBuilders.TryGetValue(path, out Func<GameObject> build)) return null;
            Runtime.buildingPrefab++;
            try {
                GameObject prefab = build();
                prefab.name = path.Substring(path.LastIndexOf('/') + 1);
                prefabs[path] = prefab;
                return prefab;
            } finally {
                Runtime.buildingPrefab--;
            }
        }
    }

    // What a scene file does in Unity: the serialized fields left null get objects, as DESIGN.md describes.
    internal static class Wiring {
        const int MaxDepth = 3;

        internal static bool IsSerialized(FieldInfo f) {
            if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
            if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type t) {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.Assembly == typeof(object).Assembly || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        internal static void Wire(Component component, int depth) {
            // Two fields of one type point at two objects: one already held is not taken again.
            HashSet<Object> held = new HashSet<Object>();
            for (Type t = component.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (!IsSerialized(f)) continue;
                    object value = f.GetValue(component);
                    object filled = Fill(value, f.FieldType, f.Name, component.gameObject, depth, f.IsDefined(typeof(HideInInspector), true), held);
                    if (filled is Object o) held.Add(o);
                    if (!ReferenceEquals(filled, value) || f.FieldType.IsValueType) f.SetValue(component, filled);
                }
            }
        }

        static object Fill(object value, Type type, string name, GameObject owner, int depth, bool hidden, HashSet<Object> held) {
            if (type == typeof(string)) return value ?? "";
            if (type.IsArray) return value ?? Array.CreateInstance(type.GetElementType(), 0);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return value ?? Activator.CreateInstance(type);
            if (typeof(Object).IsAssignableFrom(type)) {
                // A field that holds a prefab is left for the host, which gives it a template.
                if (value != null || hidden || type.IsAbstract || name.ToLower().Contains("prefab") || name.ToLower().EndsWith("_pref")) return value;
                if (type == typeof(GameObject)) return Child(owner, name);
                if (typeof(Transform).IsAssignableFrom(type)) return Child(owner, name).transform;
                if (typeof(Component).IsAssignableFrom(type)) {
                    if (type.Assembly == typeof(Object).Assembly) return Child(owner, name).AddComponent(type);
                    Object existing = SameScene(owner, type, held);
                    if (existing != null || depth >= MaxDepth) return existing;
                    Component made = Child(owner, name).AddComponent(type);
                    Wire(made, depth + 1);
                    return made;
                }
                return Resources.Placeholder(type, name);
            }
            if (type.IsPrimitive || type.IsEnum || type.Assembly == typeof(object).Assembly) return value;
            if (!type.IsValueType && !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            if (value == null) value = Activator.CreateInstance(type, true);
            if (depth >= MaxDepth + 2) return value;
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                if (!IsSerialized(f)) continue;
                object inner = f.GetValue(value);
                object filled = Fill(inner, f.FieldType, f.Name, owner, depth + 1, hidden || f.IsDefined(typeof(HideInInspector), true), held);
                if (filled is Object o) held.Add(o);
                if (!ReferenceEquals(filled, inner) || f.FieldType.IsValueType) f.SetValue(value, filled);
            }
            return value;
        }

        static GameObject Child(GameObject owner, string name) {
            GameObject child = new GameObject(name);
            child.transform.SetParent(owner.transform, false);
            return child;
        }

        static Object SameScene(GameObject owner, Type type, HashSet<Object> held) {
            int handle = owner.transform.root.gameObject.sceneHandle;
            foreach (GameObject root in Runtime.roots.Where(r => !r.destroyed && r.sceneHandle == handle && (handle != Runtime.PrefabHandle || r == owner.transform.root.gameObject))) {
                Component found = root.GetComponentsInChildren<Component>(true).FirstOrDefault(c => type.IsInstanceOfType(c) && !held.Contains(c));
                if (found != null) return found;
            }
            return null;
        }
    }
}
