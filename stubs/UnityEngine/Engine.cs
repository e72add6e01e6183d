// Stand-in for the Unity engine's player loop (written for this project, not Unity's code).
// The host (the Player, or a test) registers scene and prefab builders, runs frames and sets
// input; the engine runs the life cycle, messages, coroutines, Destroy and scene loading as the
// game expects of Unity. Exceptions from the game's callbacks are logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        /// <summary>
        /// Each frame advances Time.time by this fixed step, so 30 frames make one second; in Unity
        /// the step follows the real time each frame took.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        static List<GameObject> objects = new List<GameObject>();
        static List<Object> destroyQueue = new List<Object>();
        static List<Component> deferred = new List<Component>();
        static List<CoroutineState> coroutines = new List<CoroutineState>();
        static List<(double time, Action action)> scheduled = new List<(double, Action)>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
        static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int building, buildingAsset;
        static string pendingScene;

        /// <summary>Name of the scene loaded last.</summary>
        public static string ActiveScene { get; private set; } = "";
        /// <summary>Errors and exceptions logged since the last Reset.</summary>
        public static int ErrorCount { get; internal set; }
        /// <summary>Every line logged since the last Reset.</summary>
        public static List<string> Log { get; } = new List<string>();
        public static int FrameCount { get; private set; }

        /// <summary>Host input: mouse position in screen pixels, left button held, keys held.</summary>
        public static Vector2 MousePosition;
        public static bool MouseButton;
        public static readonly HashSet<KeyCode> KeysHeld = new HashSet<KeyCode>();

        /// <summary>Stand-ins add their own reset here so a test starts from a fresh process state.</summary>
        public static event Action Resetting;

        public static void RegisterScene(string name, Action build) => sceneBuilders[name] = build;
        public static void RegisterPrefab(string path, Func<GameObject> build) => prefabBuilders[path] = build;

        /// <summary>Drops every object, scene, prefab, input and stand-in state; PlayerPrefs move to the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            objects = new List<GameObject>(); destroyQueue = new List<Object>(); deferred = new List<Component>();
            coroutines = new List<CoroutineState>(); scheduled = new List<(double, Action)>(); prefabs = new Dictionary<string, GameObject>();
            building = buildingAsset = 0; pendingScene = null; ActiveScene = ""; ErrorCount = 0; FrameCount = 0;
            Log.Clear(); KeysHeld.Clear(); MouseButton = false; MousePosition = Vector2.zero;
            Time.time = 0; Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload(); Resources.Clear(); Input.Reset();
            Resetting?.Invoke();
        }

        /// <summary>Runs one frame: Start, Update, coroutines, end of frame, Destroy, scene load.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.time += FrameTime;
            Input.BeginFrame();
            foreach (var due in scheduled.Where(s => s.time <= Time.time + 1e-6).ToList())
            {
                scheduled.Remove(due);
                Guard(due.action);
            }
            RunStarts();
            // Only Update is sent here; FixedUpdate, LateUpdate and the rendering callbacks that
            // Unity also calls each frame never run.
            foreach (var c in Behaviours()) if (c.started && Runs(c)) Call(c, "Update");
            foreach (var co in coroutines.ToList())
                if (!(co.waiting is WaitForEndOfFrame) && co.Due()) Step(co);
            foreach (var co in coroutines.ToList())
                if (co.waiting is WaitForEndOfFrame && !co.done) Step(co);
            coroutines.RemoveAll(c => c.done);
            EndOfFrame();
        }

        /// <summary>Runs a callback at the start of the first frame at least that much game time away.</summary>
        public static void Schedule(float seconds, Action action) => scheduled.Add((Time.time + seconds, action));

        /// <summary>Sends OnApplicationPause to every script on an active object, as Android does.</summary>
        public static void SendApplicationPause(bool paused)
        {
            foreach (var c in Behaviours().Where(c => c.gameObject.activeInHierarchy && c.awoken)) Call(c, "OnApplicationPause", paused);
        }

        public static IEnumerable<GameObject> SceneObjects() => objects.Where(g => !g.destroyed).ToList();

        internal static void Register(GameObject go)
        {
            go.isAsset = buildingAsset > 0;
            if (!go.isAsset) objects.Add(go);
        }

        internal static GameObject Prefab(string path)
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab;
            if (!prefabBuilders.TryGetValue(path, out var build)) return null;
            buildingAsset++;
            try { prefab = build(); }
            finally { buildingAsset--; }
            return prefabs[path] = prefab;
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
            // [RequireComponent] is not honoured: only the asked type is added, whereas Unity also
            // adds the components it requires.
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = go;
            go.components.Add(c);
            Ready(c);
            return c;
        }

        static void Ready(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building > 0) deferred.Add(c);
            else if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabledField && !c.destroyed && c.gameObject.activeInHierarchy) Enable(c);
        }

        static void Enable(Component c)
        {
            if (c.enabledCalled) return;
            c.enabledCalled = true;
            Call(c, "OnEnable");
        }

        static void Disable(Component c)
        {
            if (!c.enabledCalled) return;
            c.enabledCalled = false;
            Call(c, "OnDisable");
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledField == value) return;
            b.enabledField = value;
            if (!b.awoken || !b.gameObject.activeInHierarchy) return;
            if (value) Enable(b); else Disable(b);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfField == value) return;
            bool was = go.activeInHierarchy;
            go.activeSelfField = value;
            ActivityChanged(go, was);
        }

        internal static void ActivityChanged(GameObject go, bool was)
        {
            bool now = go.activeInHierarchy;
            if (was == now || go.isAsset || building > 0) return;
            Walk(go, now, true);
        }

        static void Walk(GameObject g, bool activate, bool isRoot)
        {
            if (!isRoot && !g.activeSelfField) return;
            foreach (var c in g.components.ToList())
            {
                if (activate) { if (!c.awoken) Awaken(c); else if (c is Behaviour b && b.enabledField) Enable(c); }
                else { Disable(c); StopCoroutines(c); }
            }
            foreach (var child in g.transform.children.ToList()) Walk(child.gameObject, activate, false);
        }

        internal static IEnumerable<GameObject> Subtree(GameObject root, bool includeInactive)
        {
            if (!includeInactive && !root.activeInHierarchy) yield break;
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Subtree(child.gameObject, includeInactive)) yield return g;
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // The root of a child object is kept too; Unity applies DontDestroyOnLoad only to root
            // objects and warns for others.
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        internal static void Destroy(Object o)
        {
            if (o == null || o.doomed) return;
            o.doomed = true;
            destroyQueue.Add(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                foreach (var c in g.components.ToList()) DestroyComponent(c);
                g.destroyed = true;
                g.transform.parentField?.children.Remove(g.transform);
                g.transform.parentField = null;
                objects.Remove(g);
            }
            else if (o is Component c && !(c is Transform))
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestroyComponent(Component c)
        {
            Disable(c);
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
            StopCoroutines(c);
        }

        static void EndOfFrame()
        {
            while (destroyQueue.Count > 0)
            {
                var queue = destroyQueue;
                destroyQueue = new List<Object>();
                foreach (var o in queue) DestroyNow(o);
            }
            if (pendingScene == null) return;
            var name = pendingScene;
            pendingScene = null;
            if (!sceneBuilders.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            foreach (var root in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(root);
            ActiveScene = name;
            building++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { building--; }
            var list = deferred;
            deferred = new List<Component>();
            foreach (var c in list) if (!c.destroyed && c.gameObject.activeInHierarchy) Awaken(c);
        }

        internal static void LoadScene(string name) => pendingScene = name;

        static List<Component> Behaviours() =>
            objects.Where(g => !g.destroyed).SelectMany(g => g.components).Where(c => c is Behaviour).ToList();

        /// <summary>Enabled, awake, on an active object that is not about to be destroyed.</summary>
        static bool Runs(Component c) =>
            !c.destroyed && c.awoken && ((Behaviour)c).enabledField && c.gameObject.activeInHierarchy && !Doomed(c);

        static bool Doomed(Component c)
        {
            if (c.doomed) return true;
            for (var t = c.transform; t != null; t = t.parentField) if (t.gameObject.doomed) return true;
            return false;
        }

        static void RunStarts()
        {
            for (var pending = Behaviours().Where(c => !c.started && Runs(c)).ToList(); pending.Count > 0;
                 pending = Behaviours().Where(c => !c.started && Runs(c)).ToList())
                foreach (var c in pending.Where(c => !c.started && Runs(c)))
                {
                    c.started = true;
                    Call(c, "Start");
                }
        }

        static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; t != null && t != typeof(Component) && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            return methods[(type, name)] = found;
        }

        /// <summary>Calls a method by name as the engine does; an IEnumerator result runs as a coroutine.</summary>
        static bool Call(Component c, string name, object arg = null)
        {
            var m = Method(c.GetType(), name);
            if (m == null) return false;
            var parameters = m.GetParameters();
            object[] args = parameters.Length == 0 ? null : new[] { arg ?? (parameters[0].HasDefaultValue ? parameters[0].DefaultValue : null) };
            try
            {
                // Any message that returns IEnumerator runs as a coroutine here; Unity allows that
                // for Start and event messages but rejects it for Update.
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (ArgumentException e) { Debug.LogException(e); }
            return true;
        }

        /// <summary>Calls the method on each target that is still active and, for a broadcast, still under its root.</summary>
        internal static void SendMessage(IEnumerable<GameObject> targets, string name, object arg, SendMessageOptions options, GameObject root = null)
        {
            bool received = false;
            foreach (var g in targets.ToList())
                if (g.activeInHierarchy && (root == null || g.transform.root == root.transform.root))
                    foreach (var c in g.components.OfType<MonoBehaviour>().ToList())
                        received |= Call(c, name, arg);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        /// <summary>Runs an action as an engine callback: an exception is logged and the frame goes on.</summary>
        public static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        #region Coroutines
        internal class CoroutineState
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object waiting;
            public double wakeTime;
            public int lastStep;
            public bool done;
            public Coroutine handle;

            public bool Due()
            {
                if (done || lastStep >= FrameCount) return false;
                switch (waiting)
                {
                    case WaitForSeconds _: return Time.time + 1e-5 >= wakeTime;
                    case Coroutine c: return c.state.done;
                    // Anything else yielded, null included, resumes on the next frame; Unity keeps
                    // a coroutine that yields an AsyncOperation waiting until that operation is
                    // done.
                    default: return true;
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var state = new CoroutineState { owner = owner };
            state.handle = new Coroutine { state = state };
            state.stack.Push(routine);
            Step(state);
            if (!state.done) coroutines.Add(state);
            return state.handle;
        }

        static void Step(CoroutineState state)
        {
            state.lastStep = FrameCount;
            while (true)
            {
                var top = state.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); state.done = true; return; }
                if (state.done) return;
                if (!moved)
                {
                    state.stack.Pop();
                    if (state.stack.Count == 0) { state.done = true; return; }
                    continue;
                }
                if (top.Current is IEnumerator nested) { state.stack.Push(nested); continue; }
                state.waiting = top.Current;
                if (top.Current is WaitForSeconds w) state.wakeTime = Time.time + w.seconds;
                return;
            }
        }

        internal static void StopCoroutines(Component owner)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner)) c.done = true;
        }
        #endregion

        #region Instantiate
        internal static Object Clone(Object original)
        {
            if (original is GameObject go) return CloneTree(go).root;
            if (original is Component c) return (Object)CloneTree(c.gameObject).map[c];
            return original;
        }

        static (GameObject root, Dictionary<object, object> map) CloneTree(GameObject source)
        {
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            var root = CopyObject(source, null, map, pairs);
            root.name = source.name + "(Clone)";
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            foreach (var (_, to) in pairs) if (!(to is Transform)) Ready(to);
            return (root, map);
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name, source.transform is RectTransform)
            {
                activeSelfField = source.activeSelfField, layer = source.layer
            };
            map[source] = copy;
            if (parent != null) { copy.transform.parentField = parent; parent.children.Add(copy.transform); }
            foreach (var c in source.components)
            {
                var to = c is Transform ? copy.transform : (Component)Activator.CreateInstance(c.GetType(), true);
                if (!(c is Transform)) { to.gameObject = copy; copy.components.Add(to); }
                map[c] = to;
                pairs.Add((c, to));
            }
            foreach (var child in source.transform.children) CopyObject(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        /// <summary>Copies what Unity serializes: a script's public and [SerializeField] fields, an engine component's whole state.</summary>
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (var t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, CloneValue(f.GetValue(from), map));
                }
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string _: return value;
                case Delegate _: return null;
                case Array array:
                    var copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                    for (int i = 0; i < array.Length; i++) copy.SetValue(CloneValue(array.GetValue(i), map), i);
                    return copy;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) newList.Add(CloneValue(item, map));
                    return newList;
            }
            var type = value.GetType();
            // Objects of System types such as Dictionary, and of classes without [Serializable],
            // are shared with the clone rather than copied; Unity serializes neither, so its clone
            // keeps its own freshly initialized value.
            if (type.IsValueType || type.Namespace?.StartsWith("System") == true
                || !(type.IsSerializable || type.Assembly == typeof(Engine).Assembly)) return value;
            var clone = Activator.CreateInstance(type, true);
            CopyFields(value, clone, map);
            return clone;
        }
        #endregion
    }
}
