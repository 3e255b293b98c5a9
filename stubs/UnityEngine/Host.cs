// HOST ENTRY of the Unity engine stand-in. Unity itself is not rebuilt: this class does the part of
// the engine that runs the game's scripts. It keeps the scene's objects, runs frames of a fixed
// 0.02 s step (physics and FixedUpdate, Start, Update, invokes, tweens, LateUpdate, destroys, scene
// loads), defers Awake while a scene or prefab is being set up, clones hierarchies for Instantiate,
// and catches, prints and counts exceptions thrown in script callbacks as Unity's console would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>
        /// Every frame advances game time by exactly this step, unlike Unity, where frame length
        /// follows the real clock. At timeScale 1 the 0.02 s added each frame matches the fixed
        /// step, so FixedUpdate and physics run once a frame. At timeScale 0.5 they run once every
        /// second frame.
        /// </summary>
        public const float Step = 0.02f;

        /// <summary>Sets up the named scene; called by SceneManager.LoadScene inside Build.</summary>
        public static Action<string> SceneSetup;
        /// <summary>Raised once a frame after Update and before LateUpdate (tweens).</summary>
        public static event Action Tick;
        /// <summary>Raised by Reset so that static state of the replacements clears itself.</summary>
        public static event Action Resetting;
        public static int ExceptionCount { get; private set; }
        public static bool QuitRequested { get; internal set; }
        public static Action<string> Output = Console.WriteLine;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        static List<Component> pendingAwake = new List<Component>();
        static int building;
        static readonly List<(Object obj, float due)> destroys = new List<(Object, float)>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static string pendingScene;
        static float fixedAccumulator;

        class Invocation { public MonoBehaviour target; public string method; public float due, rate; }

        public static void Log(string line) => Output(line);

        public static void ReportException(Exception e)
        {
            while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
            ExceptionCount++;
            Output(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- set-up -------------------------------------------------------------------------
        /// <summary>Runs a set-up with Awake deferred, then wakes what it made, as a scene load does.</summary>
        public static void Build(Action setup)
        {
            building++;
            try { setup(); }
            finally { building--; }
            if (building > 0) return;
            var list = pendingAwake;
            pendingAwake = new List<Component>();
            foreach (var c in list)
                if (!c.destroyed && !c.gameObject.isAsset && c.gameObject.activeInHierarchy) Awaken(c);
        }

        /// <summary>Puts a prefab or asset under a Resources path: it leaves the scene and never wakes.</summary>
        public static void AddResource(string path, Object asset)
        {
            if (asset is GameObject go)
                foreach (var t in Tree(go))
                {
                    t.isAsset = true;
                    objects.Remove(t);
                }
            resources[path] = asset;
        }
        internal static Object LoadResource(string path) => resources.TryGetValue(path, out var o) ? o : null;

        /// <summary>A fresh engine: no objects, resources, prefs, time or counters (for tests).</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
            {
                go.destroyed = true;
                foreach (var c in go.components) c.destroyed = true;
            }
            objects.Clear();
            resources.Clear();
            pendingAwake.Clear();
            destroys.Clear();
            invokes.Clear();
            pendingScene = null;
            fixedAccumulator = 0;
            building = 0;
            ExceptionCount = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.DeleteAll();
            Physics.Reset();
            Application.loadedLevelName = "";
            // Seeds Random with a fixed value, so every run after a reset draws the same sequence,
            // unlike Unity, which seeds it differently at each start.
            Random.InitState(1);
            Resetting?.Invoke();
        }

        // ---- frames -------------------------------------------------------------------------
        public static void RunFrames(int count) { for (int i = 0; i < count && !QuitRequested; i++) RunFrame(); }
        public static void RunSeconds(float seconds) => RunFrames((int)Math.Round(seconds / Step));

        public static void RunFrame()
        {
            Input.BeginFrame();
            Time.Advance(Step);
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= Step - 1e-5f)
            {
                fixedAccumulator -= Step;
                float dt = Time.deltaTime;
                Time.deltaTime = Step;
                foreach (var b in Running()) if (b.started) Call(b, "FixedUpdate");
                Physics.Simulate(Step);
                Time.deltaTime = dt;
            }
            RunStarts();
            foreach (var b in Running()) if (b.started && b.isActiveAndEnabled) Call(b, "Update");
            RunStarts();
            RunInvokes();
            if (Tick != null)
                foreach (Action a in Tick.GetInvocationList())
                {
                    try { a(); } catch (Exception e) { ReportException(e); }
                }
            foreach (var b in Running()) if (b.started && b.isActiveAndEnabled) Call(b, "LateUpdate");
            RunDestroys();
            if (pendingScene != null) LoadPendingScene();
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(g => !g.destroyed && g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(b => !b.destroyed && b.awoken && b.enabled).ToList();

        static void RunStarts()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var list = Running().Where(b => !b.started).ToList();
                if (list.Count == 0) return;
                foreach (var b in list)
                {
                    if (b.started || b.destroyed || !b.isActiveAndEnabled) continue;
                    b.started = true;
                    Call(b, "Start");
                }
            }
        }

        // ---- scenes -------------------------------------------------------------------------
        internal static void RequestScene(string name) => pendingScene = name;
        public static void LoadSceneNow(string name) { pendingScene = name; LoadPendingScene(); }
        static void LoadPendingScene()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (var go in objects.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList()) DestroyNow(go);
            Application.loadedLevelName = name;
            Build(() => SceneSetup?.Invoke(name));
        }

        // ---- registry -----------------------------------------------------------------------
        internal static void Register(GameObject go) => objects.Add(go);
        internal static int RootIndex(Transform t) => objects.Where(g => g.transform.parent == null).ToList().IndexOf(t.gameObject);

        internal static IEnumerable<T> Live<T>(bool includeInactive) where T : class
        {
            foreach (var go in objects.ToList())
            {
                if (go.destroyed || !includeInactive && !go.activeInHierarchy) continue;
                if (go is T g) yield return g;
                foreach (var c in go.components.OfType<T>().ToList())
                    if (!(c as Object).destroyed) yield return c;
            }
        }

        static IEnumerable<GameObject> Tree(GameObject root)
        {
            yield return root;
            foreach (var child in root.transform.children.ToList())
                foreach (var g in Tree(child.gameObject)) yield return g;
        }

        // ---- lifecycle ----------------------------------------------------------------------
        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (building > 0) pendingAwake.Add(c);
            else if (c.gameObject.activeInHierarchy) Awaken(c);
        }

        static void Awaken(Component c)
        {
            if (c.awoken || c.destroyed) return;
            c.awoken = true;
            Call(c, "Awake");
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeInHierarchy) Call(c, "OnEnable");
        }

        internal static void ChangeActivation(GameObject go, Action change)
        {
            var tree = Tree(go).ToList();
            var before = tree.Select(g => g.activeInHierarchy).ToList();
            change();
            if (go.isAsset) return;
            for (int i = 0; i < tree.Count; i++)
            {
                bool now = tree[i].activeInHierarchy;
                if (now == before[i]) continue;
                foreach (var c in tree[i].components.ToList())
                {
                    if (c.destroyed) continue;
                    if (now)
                    {
                        if (!c.awoken) { if (building > 0) pendingAwake.Add(c); else Awaken(c); }
                        else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
                    }
                    else if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
                }
            }
        }

        static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methodCache.TryGetValue((type, name), out var found)) return found;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(m => m.Name == name && m.GetParameters().Length <= 1 && !list.Any(o => SameSignature(o, m))));
            return methodCache[(type, name)] = list.ToArray();
        }
        static bool SameSignature(MethodInfo a, MethodInfo b) =>
            a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));

        /// <summary>Calls a parameterless callback of a script, if it has one.</summary>
        internal static void Call(Component c, string method)
        {
            var m = Methods(c.GetType(), method).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m == null) return;
            // The returned value is discarded, so a callback written as an IEnumerator, such as a
            // coroutine Start, never runs its body here, whereas Unity starts it as a coroutine.
            try { m.Invoke(c, null); }
            catch (Exception e) { ReportException(e); }
        }

        /// <summary>SendMessage: the named method of every script of an active object, private too,
        /// with the argument or without it.</summary>
        internal static void Send(GameObject go, string method, object arg, bool hasArg)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (var c in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (c.destroyed) continue;
                var ms = Methods(c.GetType(), method);
                var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1 && hasArg && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 0)
                    ?? ms.FirstOrDefault(x => x.GetParameters().Length == 1 && (arg == null || x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)));
                // A script with no matching method is skipped silently, whereas Unity's
                // SendMessage by default logs an error when no script on the object receives the
                // message.
                if (m == null) continue;
                object[] args = m.GetParameters().Length == 0 ? null
                    : new[] { arg ?? (m.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m.GetParameters()[0].ParameterType) : null) };
                try { m.Invoke(c, args); }
                catch (Exception e) { ReportException(e); }
            }
        }

        // ---- invokes ------------------------------------------------------------------------
        internal static void AddInvoke(MonoBehaviour mb, string method, float time, float rate) =>
            invokes.Add(new Invocation { target = mb, method = method, due = Time.time + time, rate = rate });
        internal static void CancelInvoke(MonoBehaviour mb, string method) =>
            invokes.RemoveAll(i => i.target == (object)mb && (method == null || i.method == method));

        static void RunInvokes()
        {
            for (int guard = 0; guard < 1000; guard++)
            {
                invokes.RemoveAll(i => i.target.destroyed);
                var next = invokes.Where(i => i.due <= Time.time + 1e-5f).OrderBy(i => i.due).FirstOrDefault();
                if (next == null) return;
                if (next.rate >= 0) next.due += Math.Max(next.rate, Step);
                else invokes.Remove(next);
                Call(next.target, next.method);
            }
        }

        // ---- destroy ------------------------------------------------------------------------
        internal static void ScheduleDestroy(Object obj, float t) => destroys.Add((obj, Time.time + t));

        static void RunDestroys()
        {
            var due = destroys.Where(d => d.due <= Time.time + 1e-5f).ToList();
            destroys.RemoveAll(d => d.due <= Time.time + 1e-5f);
            foreach (var d in due) if (!d.obj.destroyed) DestroyNow(d.obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                var tree = Tree(go).ToList();
                foreach (var g in tree)
                    foreach (var c in g.components.ToList()) Finish(c);
                foreach (var g in tree) { g.destroyed = true; objects.Remove(g); }
                go.transform.parent?.children.Remove(go.transform);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Finish(c);
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void Finish(Component c)
        {
            if (c.destroyed) return;
            if (c.awoken && !c.gameObject.isAsset)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeInHierarchy) Call(c, "OnDisable");
                Call(c, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- instantiate --------------------------------------------------------------------
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation, Transform parent) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Unity copies any Object it instantiates, a Material for example. Here an object that
            // is neither a GameObject nor a Component comes back as the same instance, not a copy.
            if (source == null) return original;
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            if (parent != null) copy.transform.SetParent(parent, false);
            else if (!position.HasValue)
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            if (position.HasValue)
            {
                copy.transform.position = position.Value;
                copy.transform.rotation = rotation.Value;
            }
            foreach (var g in Tree(copy))
            {
                foreach (var c in g.components)
                {
                    if (building > 0) pendingAwake.Add(c);
                    else if (g.activeInHierarchy) Awaken(c);
                }
            }
            return (T)map[original];
        }

        /// <summary>As Unity's serializer does, a script's serialized lists, arrays and strings start empty, not null.</summary>
        internal static void InitSerialized(Component c)
        {
            for (Type t = c.GetType(); t != null && t.Namespace?.StartsWith("UnityEngine") != true; t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Only strings, arrays and List<T> fields are filled in. Unity's serializer
                    // also creates an instance for a null field of a [Serializable] class type,
                    // which stays null here.
                    if (f.IsNotSerialized || f.IsInitOnly || !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.GetValue(c) != null) continue;
                    if (f.FieldType == typeof(string)) f.SetValue(c, "");
                    else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
                    else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                }
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            go.active = source.active;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.components.Add(copy);
                if (c is Behaviour b) ((Behaviour)copy).IsEnabledCopy = b.enabled;
                map[c] = copy;
            }
            foreach (var child in source.transform.children)
            {
                var childCopy = CloneTree(child.gameObject, map);
                childCopy.transform.SetParent(go.transform, false);
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                CopyDeclared(t, from, to, map);
        }

        static void CopyDeclared(Type t, object from, object to, Dictionary<object, object> map)
        {
            bool engineType = t.Namespace != null && t.Namespace.StartsWith("UnityEngine");
            foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsNotSerialized || f.IsInitOnly) continue;
                if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                f.SetValue(to, CloneValue(f.GetValue(from), map));
            }
        }

        static object CloneValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out var mapped) ? mapped : o;
                case string s: return s;
                case Array a:
                    var array = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) array.SetValue(CloneValue(a.GetValue(i), map), i);
                    return array;
                case IList list when value.GetType().IsGenericType:
                    var copy = (IList)Activator.CreateInstance(value.GetType());
                    foreach (var item in list) copy.Add(CloneValue(item, map));
                    return copy;
            }
            Type type = value.GetType();
            // Instances of reference types not marked serializable are shared between the original
            // and the copy. Unity does not serialize such fields, so its copy keeps the value its
            // own constructor gave.
            if (type.IsValueType || !type.IsSerializable || typeof(Delegate).IsAssignableFrom(type)) return value;
            var clone = Activator.CreateInstance(type, true);
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType) CopyDeclared(t, value, clone, map);
            return clone;
        }
    }
}
