// Stand-in for the Unity engine (not Unity's code): the player loop. It sends the MonoBehaviour messages,
// runs coroutines, Invoke and delayed calls, destroys objects at the end of the frame and loads scenes from
// the host's scene table. Time is simulated: a frame is 1/30 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal float until;
        internal int frame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction {
        internal string sceneName;
        internal int createdFrame;
        public bool allowSceneActivation { get; set; } = true;
        public float progress { get; internal set; }
        public bool isDone { get; internal set; }
        /// <summary>
        /// The stub stores priority but never reads it. Unity uses priority to order pending async
        /// operations, while here loads activate in the order they were requested.
        /// </summary>
        public int priority { get; set; }
    }

    internal static class Runtime {
        internal const int PrefabHandle = -1, DontDestroyHandle = 0;
        internal static int ActiveHandle = 1, lastHandle = 1, buildingPrefab, suspendAwake;
        internal static string ActiveScene = "";
        internal static bool inFrame;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Exception> errors = new List<Exception>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<string> sceneOrder = new List<string>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Scheduled> scheduled = new List<Scheduled>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Action> nextFrame = new List<Action>();
        internal static readonly List<Action> resets = new List<Action>();
        static string pendingLoad;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        class Scheduled {
            public MonoBehaviour owner;
            public string method;
            public Action action;
            public float time;
        }

        internal static void Reset() {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            roots.Clear(); coroutines.Clear(); scheduled.Clear(); destroyQueue.Clear(); loads.Clear(); errors.Clear(); nextFrame.Clear();
            foreach (Action reset in resets) reset();
            scenes.Clear(); sceneOrder.Clear();
            pendingLoad = null; ActiveScene = ""; ActiveHandle = lastHandle = 1; buildingPrefab = suspendAwake = 0; inFrame = false;
        }

        internal static void Report(Exception e) {
            if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            errors.Add(e);
            Debug.LogException(e);
        }

        // ---- objects and hierarchy ----

        internal static bool IsLive(GameObject go) {
            return !Object.IsNull(go) && go.transform.root.gameObject.sceneHandle >= 0;
        }

        internal static List<GameObject> LiveRoots() { return roots.Where(g => !g.destroyed && g.sceneHandle >= 0).ToList(); }

        internal static List<GameObject> LiveObjects() {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject root in LiveRoots()) AddTree(root.transform, list);
            return list;
        }

        static void AddTree(Transform t, List<GameObject> list) {
            list.Add(t.gameObject);
            foreach (Transform c in t.children.ToList()) AddTree(c, list);
        }

        static List<MonoBehaviour> LiveBehaviours() {
            return LiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
        }

        internal static Transform TransformOf(Object o) {
            if (o is GameObject g) return g.transform;
            if (o is Component c) return c.transform;
            return null;
        }

        internal static void Created(GameObject go) {
            go.sceneHandle = buildingPrefab > 0 ? PrefabHandle : ActiveHandle;
            roots.Add(go);
        }

        internal static void ComponentAdded(Component c) {
            if (c is MonoBehaviour mb && suspendAwake == 0 && IsLive(c.gameObject) && c.gameObject.activeInHierarchy) Awaken(mb);
        }

        internal static void ActiveChanged(GameObject go, bool was) {
            if (suspendAwake > 0 || !IsLive(go)) return;
            bool now = go.activeInHierarchy;
            if (now && !was) Activate(go);
            else if (!now && was) Deactivate(go);
        }

        internal static void HierarchyChanged(GameObject go, bool was, bool wasLive) {
            if (suspendAwake > 0) return;
            bool now = go.activeInHierarchy && IsLive(go);
            if (now && !(was && wasLive)) Activate(go);
            else if (!now && was && wasLive) Deactivate(go);
        }

        internal static void EnabledChanged(Behaviour b) {
            if (!(b is MonoBehaviour mb) || suspendAwake > 0 || !mb.awoken || !IsLive(b.gameObject) || !b.gameObject.activeInHierarchy) return;
            if (mb.enabled && !mb.onEnableSent) { mb.onEnableSent = true; Message(mb, "OnEnable"); }
            else if (!mb.enabled && mb.onEnableSent) { mb.onEnableSent = false; Message(mb, "OnDisable"); }
        }

        static void Awaken(MonoBehaviour mb) {
            if (!mb.awoken) {
                mb.awoken = true;
                Message(mb, "Awake");
            }
            if (mb.enabled && !mb.onEnableSent && !mb.destroyed && mb.gameObject.activeInHierarchy) {
                mb.onEnableSent = true;
                Message(mb, "OnEnable");
            }
        }

        internal static void Activate(GameObject go) {
            if (go.destroyed || !go.activeInHierarchy) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
                if (mb.destroyed || !go.activeInHierarchy) continue;
                Awaken(mb);
            }
            foreach (Animator animator in go.components.OfType<Animator>().ToList()) animator.EnabledChanged();
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        static void Deactivate(GameObject go) {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList()) {
                if (mb.onEnableSent) { mb.onEnableSent = false; Message(mb, "OnDisable"); }
                StopCoroutines(mb, c => true);
            }
            foreach (Transform child in go.transform.children.ToList()) Deactivate(child.gameObject);
        }

        // ---- messages ----

        static MethodInfo FindMethod(Type type, string name, int args) {
            var key = (type, name, args);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length == args);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        // Calls a method by name with no argument or one, as a message, Invoke or StartCoroutine(string) does.
        internal static object CallMethod(MonoBehaviour mb, string name, object value, bool required) {
            MethodInfo m = value == null ? FindMethod(mb.GetType(), name, 0) ?? FindMethod(mb.GetType(), name, 1) : FindMethod(mb.GetType(), name, 1) ?? FindMethod(mb.GetType(), name, 0);
            if (m == null) {
                if (required) Debug.LogError("Trying to call " + name + " on " + mb.GetType().Name + ": no such method");
                return null;
            }
            object[] args = m.GetParameters().Length == 0 ? null : new[] { value ?? DefaultArg(m.GetParameters()[0]) };
            try {
                return m.Invoke(mb, args);
            } catch (Exception e) {
                Report(e);
                return null;
            }
        }

        static object DefaultArg(ParameterInfo p) {
            if (p.HasDefaultValue) return p.DefaultValue;
            return p.ParameterType.IsValueType ? Activator.CreateInstance(p.ParameterType) : null;
        }

        internal static bool SendTo(MonoBehaviour mb, string name, object value) {
            if (FindMethod(mb.GetType(), name, 0) == null && FindMethod(mb.GetType(), name, 1) == null) return false;
            Message(mb, name, value);
            return true;
        }

        static void Message(MonoBehaviour mb, string name, object value = null) {
            if (FindMethod(mb.GetType(), name, 0) == null && FindMethod(mb.GetType(), name, 1) == null) return;
            object result = CallMethod(mb, name, value, false);
            if (result is IEnumerator e && !mb.destroyed) StartCoroutine(mb, e);
        }

        internal static void Broadcast(string name, object value = null) {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.destroyed && mb.gameObject.activeInHierarchy) Message(mb, name, value);
        }

        // ---- the frame ----

        internal static void Step() {
            inFrame = true;
            Time.Advance();
            Input.BeginFrame();
            try {
                List<Action> due = nextFrame.ToList();
                nextFrame.Clear();
                foreach (Action action in due) {
                    try { action(); } catch (Exception e) { Report(e); }
                }
                for (int pass = 0; pass < 10; pass++) {
                    List<MonoBehaviour> starting = LiveBehaviours().Where(mb => !mb.started && mb.awoken && mb.isActiveAndEnabled).ToList();
                    if (starting.Count == 0) break;
                    foreach (MonoBehaviour mb in starting) {
                        if (mb.started || mb.destroyed || !mb.isActiveAndEnabled) continue;
                        mb.started = true;
                        Message(mb, "Start");
                    }
                }
                // FixedUpdate runs exactly once per frame in this stub. Unity runs it zero or more
                // times per frame to keep a fixed timestep.
                Each("FixedUpdate");
                Each("Update");
                RunScheduled();
                RunCoroutines();
                Each("LateUpdate");
                FlushDestroys();
                EndOfFrameLoads();
            } finally {
                inFrame = false;
                Input.EndFrame();
            }
        }

        static void Each(string message) {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.started && !mb.destroyed && mb.isActiveAndEnabled && FindMethod(mb.GetType(), message, 0) != null)
                    Message(mb, message);
        }

        // ---- Invoke and delayed calls ----

        /// <summary>Runs the action at the start of the next frame (what an SDK's message pump does).</summary>
        internal static void NextFrame(Action action) { nextFrame.Add(action); }

        internal static void Schedule(MonoBehaviour owner, string method, float delay) {
            scheduled.Add(new Scheduled { owner = owner, method = method, time = Time.time + delay });
        }

        internal static void Schedule(Action action, float delay) {
            scheduled.Add(new Scheduled { action = action, time = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method) {
            scheduled.RemoveAll(s => s.owner == (object)owner && (method == null || s.method == method));
        }

        static void RunScheduled() {
            foreach (Scheduled s in scheduled.Where(s => s.time <= Time.time).OrderBy(s => s.time).ToList()) {
                if (!scheduled.Remove(s)) continue;
                if (s.action != null) {
                    try { s.action(); } catch (Exception e) { Report(e); }
                } else if (!s.owner.destroyed) {
                    CallMethod(s.owner, s.method, null, true);
                }
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which) {
            foreach (Coroutine c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToList()) c.done = true;
        }

        static void Advance(Coroutine c) {
            while (!c.done) {
                if (c.stack.Count == 0) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool moved;
                try {
                    moved = top.MoveNext();
                } catch (Exception e) {
                    Report(e);
                    c.done = true;
                    return;
                }
                if (!moved) { c.stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = current;
                c.frame = Time.frameCount;
                if (current is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Coroutine c) {
            switch (c.wait) {
                case WaitForSeconds _: return Time.time >= c.until;
                // WaitForEndOfFrame counts as ready at once in this stub, so a coroutine that
                // yields it resumes in the same coroutine pass, before LateUpdate. Unity resumes
                // it only after LateUpdate and rendering.
                case WaitForEndOfFrame _: return true;
                case CustomYieldInstruction y: return !y.keepWaiting;
                case AsyncOperation op: return op.isDone;
                case WWW www: www.Wait(); return true;
                case Coroutine other: return other.done;
                default: return Time.frameCount > c.frame;
            }
        }

        static void RunCoroutines() {
            foreach (Coroutine c in coroutines.ToList()) {
                if (c.done) continue;
                if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
                bool ready;
                try { ready = Ready(c); } catch (Exception e) { Report(e); c.done = true; continue; }
                if (ready) Advance(c);
            }
            coroutines.RemoveAll(c => c.done);
        }

        // ---- destruction ----

        internal static void Destroy(Object obj, float delay) {
            if (Object.IsNull(obj)) return;
            // Outside Step, a Destroy with no delay takes effect at once in this stub. Unity
            // always delays destruction until after the current Update loop.
            if (delay > 0f) Schedule(() => DestroyNow(obj), delay);
            else if (inFrame) destroyQueue.Add(obj);
            else DestroyNow(obj);
        }

        static void FlushDestroys() {
            while (destroyQueue.Count > 0) {
                List<Object> batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj) {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject go) {
                if (IsLive(go) && go.activeInHierarchy) Deactivate(go);
                SendDestroy(go);
                Transform t = go.transform;
                if (t.parentTransform != null) t.parentTransform.children.Remove(t);
                roots.Remove(go);
            } else if (obj is Transform) {
                DestroyNow(((Transform)obj).gameObject);
            } else if (obj is Component c) {
                if (c is MonoBehaviour mb) {
                    if (mb.onEnableSent) { mb.onEnableSent = false; Message(mb, "OnDisable"); }
                    if (mb.awoken) Message(mb, "OnDestroy");
                    StopCoroutines(mb, x => true);
                    CancelInvoke(mb, null);
                }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            } else {
                obj.destroyed = true;
            }
        }

        static void SendDestroy(GameObject go) {
            foreach (Component c in go.components.ToList()) {
                if (c is MonoBehaviour mb) {
                    if (mb.awoken) Message(mb, "OnDestroy");
                    StopCoroutines(mb, x => true);
                    CancelInvoke(mb, null);
                }
                c.destroyed = true;
            }
            go.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) SendDestroy(child.gameObject);
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, Transform parent) {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (source == null) {
                Object copy = (Object)CopyValue(original, map, 0, true);
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject clone;
            suspendAwake++;
            try {
                clone = CloneTree(source, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToList())
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
            } finally {
                suspendAwake--;
            }
            if (suspendAwake == 0 && IsLive(clone)) Activate(clone);
            return original is GameObject ? clone : map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map) {
            GameObject clone = new GameObject(source.name);
            clone.selfActive = source.selfActive;
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (Component c in source.components) {
                if (c is Transform || c.destroyed) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = clone;
                clone.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in source.transform.children) {
                GameObject childClone = CloneTree(child.gameObject, map);
                roots.Remove(childClone);
                childClone.transform.parentTransform = clone.transform;
                clone.transform.children.Add(childClone.transform);
            }
            return clone;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(MonoBehaviour), typeof(GameObject) };

        static void CopyFields(object source, object target, Dictionary<Object, Object> map) {
            bool engine = source.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = source.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType) {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
                    if (f.DeclaringType == typeof(Transform) && (f.Name == "parentTransform" || f.Name == "children")) continue;
                    if (!(engine || t.Assembly == typeof(Object).Assembly ? !f.IsInitOnly : Wiring.IsSerialized(f))) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, 0, false));
                }
            }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object CopyValue(object value, Dictionary<Object, Object> map, int depth, bool asset) {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o && !asset) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            if (t.IsPrimitive || t.IsEnum || value is string || value is decimal) return value;
            if (value is Delegate d) {
                Delegate result = null;
                foreach (Delegate part in d.GetInvocationList())
                    result = Delegate.Combine(result, part.Target is Object target && map.TryGetValue(target, out Object other)
                        ? Delegate.CreateDelegate(part.GetType(), other, part.Method) : part);
                return result;
            }
            if (depth > 8) return value;
            if (value is Array array) {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1, false), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, depth + 1, false));
                return copy;
            }
            if (t.Assembly == typeof(object).Assembly || !(asset || t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false))) return value;
            object clone = memberwiseClone.Invoke(value, null);
            if (asset) ((Object)clone).destroyed = false;
            for (Type bt = t; bt != null && bt != typeof(object) && bt != typeof(Object); bt = bt.BaseType)
                foreach (FieldInfo f in bt.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!f.IsInitOnly) f.SetValue(clone, CopyValue(f.GetValue(value), map, depth + 1, false));
            return clone;
        }

        // ---- scenes ----

        internal static bool LoadScene(string name) {
            if (!scenes.ContainsKey(name)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the host's scene table");
                return false;
            }
            if (inFrame) pendingLoad = name; else DoLoad(name);
            return true;
        }

        internal static AsyncOperation LoadSceneAsync(string name) {
            if (!scenes.ContainsKey(name)) {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it is not in the host's scene table");
                return null;
            }
            AsyncOperation op = new AsyncOperation { sceneName = name, createdFrame = Time.frameCount };
            loads.Add(op);
            return op;
        }

        static void EndOfFrameLoads() {
            if (pendingLoad != null) {
                string name = pendingLoad;
                pendingLoad = null;
                DoLoad(name);
            }
            foreach (AsyncOperation op in loads) op.progress = Math.Max(op.progress, 0.9f);
            AsyncOperation ready = loads.FirstOrDefault(op => op.allowSceneActivation);
            if (ready != null) {
                loads.Remove(ready);
                DoLoad(ready.sceneName);
                ready.progress = 1f;
                ready.isDone = true;
            }
        }

        internal static void DoLoad(string name) {
            FlushDestroys();
            foreach (GameObject root in LiveRoots())
                if (root.sceneHandle != DontDestroyHandle) DestroyNow(root);
            ActiveHandle = ++lastHandle;
            ActiveScene = name;
            Time.timeSinceLevelLoad = 0f;
            suspendAwake++;
            try {
                scenes[name]();
            } catch (Exception e) {
                Report(e);
            } finally {
                suspendAwake--;
            }
            foreach (GameObject root in LiveRoots().Where(r => r.sceneHandle == ActiveHandle)) Activate(root);
            Broadcast("OnLevelWasLoaded", sceneOrder.IndexOf(name));
        }
    }
}
