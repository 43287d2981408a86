// Stand-in for the Unity engine (not Unity's code): objects, game objects, components and the transform
// hierarchy, with the behaviour the game's scripts rely on. Nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

    public class Object {
        string objectName = "";
        internal bool destroyed;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        internal static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

        public static bool operator ==(Object a, Object b) {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object other) {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Runtime.Clone(original, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Runtime.Clone(original, parent); }

        /// <summary>
        /// In this stub worldPositionStays is ignored and the call behaves like the two-argument
        /// overload, unlike Unity, where false keeps the original's position as local to the
        /// parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Runtime.Clone(original, parent); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            T clone = (T)Runtime.Clone(original, null);
            Transform t = Runtime.TransformOf(clone);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object {
            T clone = (T)Runtime.Clone(original, parent);
            Transform t = Runtime.TransformOf(clone);
            if (t != null) { t.position = position; t.rotation = rotation; }
            return clone;
        }

        public static Object Instantiate(Object original) { return Runtime.Clone(original, null); }

        public static void Destroy(Object obj) { Runtime.Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t) { Runtime.Destroy(obj, t); }

        public static void DestroyImmediate(Object obj) { Runtime.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target) {
            Transform t = Runtime.TransformOf(target);
            if (t != null) t.root.gameObject.sceneHandle = Runtime.DontDestroyHandle;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        public static Object[] FindObjectsOfType(Type type) {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Runtime.LiveObjects()) {
                if (!go.activeInHierarchy) continue;
                if (type == typeof(GameObject)) { found.Add(go); continue; }
                foreach (Component c in go.components)
                    if (type.IsInstanceOfType(c) && !c.destroyed) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        internal RectTransform rect;
        internal bool selfActive = true;
        internal int sceneHandle;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) {
            this.name = name;
            // Every GameObject gets a RectTransform in this stub, unlike Unity, where a plain
            // GameObject has a Transform.
            rect = new RectTransform();
            rect.go = this;
            components.Add(rect);
            Runtime.Created(this);
        }

        public GameObject(string name, params Type[] types) : this(name) {
            foreach (Type t in types) AddComponent(t);
        }

        public Transform transform { get { return rect; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy {
            get {
                for (Transform t = rect; t != null; t = t.parentTransform)
                    if (!t.go.selfActive) return false;
                return true;
            }
        }

        [Obsolete("use activeSelf")]
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        public void SetActive(bool value) {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Runtime.ActiveChanged(this, was);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type) {
            if (typeof(Transform).IsAssignableFrom(type)) return rect;
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(required.m_Type0) == null) AddComponent(required.m_Type0);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            Runtime.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive) {
            List<T> list = new List<T>();
            Collect(rect, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(Transform t, bool includeInactive, List<T> list) {
            if (!includeInactive && !t.go.activeInHierarchy) return;
            list.AddRange(t.go.GetComponents<T>());
            foreach (Transform child in t.children.ToList()) Collect(child, includeInactive, list);
        }

        public T GetComponentInParent<T>() {
            for (Transform t = rect; t != null; t = t.parentTransform) {
                T c = t.go.GetComponent<T>();
                if (c != null && !(c is Object o && IsNull(o))) return c;
            }
            return default(T);
        }

        public static GameObject Find(string name) {
            if (name.Contains("/")) {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                GameObject root = Runtime.LiveRoots().FirstOrDefault(g => g.name == parts[0] && g.activeInHierarchy);
                Transform t = root == null ? null : root.transform.Find(parts[1]);
                return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
            }
            return Runtime.LiveObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessage(string methodName, object value, SendMessageOptions options) {
            bool received = false;
            foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
                received |= Runtime.SendTo(mb, methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }
    }

    public class Component : Object {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go == null ? null : go.rect; } }
        public override string name { get { return go.name; } set { go.name = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public void SendMessage(string methodName) { go.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
    }

    public class Behaviour : Component {
        internal bool isEnabled = true;

        public bool enabled {
            get { return isEnabled; }
            set {
                if (isEnabled == value) return;
                isEnabled = value;
                Runtime.EnabledChanged(this);
                EnabledChanged();
            }
        }

        internal virtual void EnabledChanged() { }

        public bool isActiveAndEnabled { get { return isEnabled && go != null && go.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour {
        internal bool awoken, started, onEnableSent;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Runtime.StartCoroutine(this, routine); }

        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

        public Coroutine StartCoroutine(string methodName, object value) {
            object result = Runtime.CallMethod(this, methodName, value, true);
            if (!(result is IEnumerator e)) return null;
            Coroutine started = Runtime.StartCoroutine(this, e);
            if (started != null) started.methodName = methodName;
            return started;
        }

        /// <summary>Stops the coroutines started by that method's name, as Unity does.</summary>
        public void StopCoroutine(string methodName) { Runtime.StopCoroutines(this, c => c.methodName == methodName); }

        public void StopCoroutine(Coroutine routine) { Runtime.StopCoroutines(this, c => c == routine); }

        public void StopAllCoroutines() { Runtime.StopCoroutines(this, c => true); }

        public void Invoke(string methodName, float time) { Runtime.Schedule(this, methodName, time); }

        public void CancelInvoke() { Runtime.CancelInvoke(this, null); }

        public void CancelInvoke(string methodName) { Runtime.CancelInvoke(this, methodName); }
    }

    public class Transform : Component, IEnumerable {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 local;

        public Vector3 localPosition { get { return local; } set { local = value; } }
        public Vector3 position {
            // In this stub only the parent's position is added, and rotation and localScale are
            // stored without the parent's, unlike Unity, which transforms through each parent's
            // rotation and scale.
            get { return parentTransform == null ? local : parentTransform.position + local; }
            set { local = parentTransform == null ? value : value - parentTransform.position; }
        }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        public Transform parent { get { return parentTransform; } set { SetParent(value); } }
        public Transform root { get { Transform t = this; while (t.parentTransform != null) t = t.parentTransform; return t; } }
        public int childCount { get { return children.Count; } }

        /// <summary>
        /// An out-of-range index throws the List's ArgumentOutOfRangeException in this stub, unlike
        /// Unity, which throws a UnityException.
        /// </summary>
        public Transform GetChild(int index) { return children[index]; }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays) {
            if (p == parentTransform) return;
            bool was = go.activeInHierarchy, wasLive = Runtime.IsLive(go);
            Vector3 world = position;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Runtime.roots.Remove(go);
            parentTransform = p;
            if (p != null) p.children.Add(this);
            else {
                go.sceneHandle = wasLive ? Runtime.ActiveHandle : go.sceneHandle;
                Runtime.roots.Add(go);
            }
            if (worldPositionStays) position = world;
            Runtime.HierarchyChanged(go, was, wasLive);
        }

        public Transform Find(string n) {
            Transform t = this;
            foreach (string part in n.Split('/')) {
                t = t.children.FirstOrDefault(c => c.go.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void SetSiblingIndex(int index) {
            if (parentTransform == null) return;
            List<Transform> list = parentTransform.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        /// <summary>
        /// In this stub the translation is added in world space, unlike Unity, whose default
        /// Space.Self first rotates it by the transform's rotation.
        /// </summary>
        public void Translate(Vector3 translation) { position = position + translation; }
        /// <summary>
        /// In this stub Euler angles are summed, unlike Unity, which multiplies the rotation by
        /// Quaternion.Euler(euler); the two differ whenever more than one axis turns.
        /// </summary>
        public void Rotate(Vector3 euler) { eulerAngles = eulerAngles + euler; }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
    }

    public class RectTransform : Transform {
        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
    }
}
