// Stand-in for the Unity player itself: the scene registry, lifecycle messages and the player loop, driven by the host.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        static string s_DataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
        static string s_ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static string DataPath { get => s_DataPath; set => s_DataPath = value; }
        public static string ResourcesPath { get => s_ResourcesPath; set { s_ResourcesPath = value; Resources.ClearCache(); } }
        public static bool LogToConsole { get; set; } = true;
        public static string LastOpenedUrl;

        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Component> s_Components = new List<Component>();
        static List<Component> s_StartQueue = new List<Component>();
        static readonly List<(Object obj, double time)> s_DestroyQueue = new List<(Object, double)>();

        public static void Reset(string dataPath = null)
        {
            foreach (var go in s_Objects.ToArray())
                if (!go.m_Destroyed && (object)go.transform?.m_Parent == null) DestroyNow(go);
            s_Objects.Clear();
            s_Components.Clear();
            s_StartQueue.Clear();
            s_DestroyQueue.Clear();
            Scheduler.Clear();
            Time.Reset();
            Resources.ClearCache();
            if (dataPath != null) DataPath = dataPath;
            Directory.CreateDirectory(DataPath);
            PlayerPrefs.Reload();
            LastOpenedUrl = null;
        }

        // One frame: Start, FixedUpdate (per fixed step), Update, Invoke, coroutines, LateUpdate,
        // end-of-frame coroutines, destroys.
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.BeginFrame(deltaTime);
            RunStarts();
            // Frame time comes only from the deltaTime the caller passes, whereas Unity measures
            // real elapsed time; FixedUpdate runs once for each whole fixed step that fits, with
            // 1e-6 of slack for float drift.
            while (Time.s_FixedTime + Time.fixedDeltaTime <= Time.s_Time + 1e-6)
            {
                Time.s_FixedTime += Time.fixedDeltaTime;
                Time.s_InFixed = true;
                try { Broadcast(t => t.FixedUpdate); }
                finally { Time.s_InFixed = false; }
            }
            Broadcast(t => t.Update);
            Scheduler.RunInvokes();
            Scheduler.RunCoroutines();
            Broadcast(t => t.LateUpdate);
            Scheduler.RunEndOfFrame();
            RunDestroys();
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Components.RemoveAll(c => c.m_Destroyed);
        }

        public static void Run(int frames, float deltaTime = 1f / 60f)
        {
            for (int i = 0; i < frames; i++) Step(deltaTime);
        }

        public static bool RunUntil(Func<bool> condition, int maxFrames = 100000, float deltaTime = 1f / 60f)
        {
            if (condition()) return true;
            for (int i = 0; i < maxFrames; i++)
            {
                Step(deltaTime);
                if (condition()) return true;
            }
            return false;
        }

        public static void RunSeconds(float seconds, float deltaTime = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(seconds / deltaTime - 1e-4);
            Run(frames, deltaTime);
        }

        public static void Pause(bool paused)
        {
            foreach (var c in s_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed && c.m_Messages.OnApplicationPause != null && c.m_GameObject.IsLive)
                    Call(c, c.m_Messages.OnApplicationPause, paused);
        }

        /// <summary>
        /// Only OnApplicationQuit is sent and nothing is disabled or destroyed, whereas Unity
        /// follows it with OnDisable and OnDestroy on quitting.
        /// </summary>
        public static void Quit()
        {
            foreach (var c in s_Components.ToArray())
                if (c is MonoBehaviour && !c.m_Destroyed && c.m_Messages.OnApplicationQuit != null && c.m_GameObject.IsLive)
                    Call(c, c.m_Messages.OnApplicationQuit);
        }

        public static IReadOnlyList<GameObject> Roots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (var go in s_Objects)
                    if (!go.m_Destroyed && (object)go.transform != null && (object)go.transform.m_Parent == null) roots.Add(go);
                return roots;
            }
        }

        public static void DestroyNonPersistentRoots()
        {
            foreach (var go in Roots) if (!go.m_Persistent) DestroyNow(go);
        }

        static readonly ConcurrentDictionary<string, Type> s_Types = new ConcurrentDictionary<string, Type>();

        public static Type FindType(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            if (s_Types.TryGetValue(name, out var type)) return type;
            type = SearchType(name);
            if (type == null && LoadReferencedAssemblies()) type = SearchType(name);
            if (type != null) s_Types[name] = type;
            return type;
        }

        static bool IsSystemAssembly(string n) =>
            n.StartsWith("System") || n.StartsWith("Microsoft") || n == "mscorlib" || n == "netstandard" || n.StartsWith("xunit") || n.StartsWith("testhost");

        static Type SearchType(string name)
        {
            var assemblies = AppDomain.CurrentDomain.GetAssemblies();
            foreach (var asm in assemblies)
            {
                var t = asm.IsDynamic ? null : asm.GetType(name, false);
                if (t != null) return t;
            }
            Type fallback = null;
            foreach (var asm in assemblies)
            {
                if (asm.IsDynamic || IsSystemAssembly(asm.GetName().Name)) continue;
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                {
                    if (t == null || t.Name != name) continue;
                    if (typeof(Object).IsAssignableFrom(t)) return t;
                    fallback ??= t;
                }
            }
            return fallback;
        }

        static bool LoadReferencedAssemblies()
        {
            bool any = false;
            var loaded = new HashSet<string>();
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies()) loaded.Add(asm.GetName().Name);
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (asm.IsDynamic) continue;
                foreach (var r in asm.GetReferencedAssemblies())
                {
                    if (loaded.Contains(r.Name) || IsSystemAssembly(r.Name)) continue;
                    loaded.Add(r.Name);
                    try { Assembly.Load(r); any = true; } catch (Exception) { }
                }
            }
            return any;
        }

        // ---- internals used by the other stand-ins ----

        internal static void RegisterObject(GameObject go) => s_Objects.Add(go);
        internal static void RegisterComponent(Component c) => s_Components.Add(c);

        internal static IEnumerable<GameObject> SceneObjects()
        {
            for (int i = 0; i < s_Objects.Count; i++)
                if (!s_Objects[i].m_Destroyed) yield return s_Objects[i];
        }

        internal static List<Object> FindObjects(Type type, bool includeInactive, bool firstOnly)
        {
            var found = new List<Object>();
            if (type == null) return found;
            if (type.IsAssignableFrom(typeof(GameObject)))
                foreach (var go in s_Objects)
                    if (!go.m_Destroyed && (includeInactive || go.activeInHierarchy))
                    {
                        found.Add(go);
                        if (firstOnly) return found;
                    }
            foreach (var c in s_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c) && (includeInactive || c.m_GameObject.activeInHierarchy))
                {
                    found.Add(c);
                    if (firstOnly) return found;
                }
            return found;
        }

        internal static void SetPersistent(GameObject go, bool persistent)
        {
            go.m_Persistent = persistent;
            foreach (var child in go.transform.m_Children) SetPersistent(child.m_GameObject, persistent);
        }

        internal static object Call(Component target, Msg m, object arg = null)
        {
            try
            {
                return m.Method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.Argc == 0 ? null : new[] { arg }, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        // Awake (once), OnEnable (if enabled), and queues Start; the object is live and active.
        internal static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed) return;
            var t = c.m_Messages;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (t.Awake != null)
                {
                    Call(c, t.Awake);
                    if (c.m_Destroyed || !c.m_GameObject.IsLive) return;
                }
            }
            if (!c.IsEnabled) return;
            if (!c.m_EnabledCalled)
            {
                c.m_EnabledCalled = true;
                if (t.OnEnable != null)
                {
                    Call(c, t.OnEnable);
                    if (c.m_Destroyed || !c.m_GameObject.IsLive || !c.IsEnabled) return;
                }
            }
            if (!c.m_Started && !c.m_StartQueued)
            {
                c.m_StartQueued = true;
                s_StartQueue.Add(c);
            }
        }

        internal static void DeactivateComponent(Component c, bool stopCoroutines)
        {
            if (c.m_EnabledCalled)
            {
                c.m_EnabledCalled = false;
                if (c.m_Messages.OnDisable != null) Call(c, c.m_Messages.OnDisable);
            }
            if (stopCoroutines && c is MonoBehaviour mb) Scheduler.StopAll(mb);
        }

        // Runs Awake/OnEnable per object (parents first) for the part of the tree that is now active.
        internal static void ActivateTree(GameObject go)
        {
            if (!go.IsLive) return;
            foreach (var c in go.m_Components.ToArray())
            {
                if (!go.IsLive) return;
                if (c.m_GameObject == (object)go) ActivateComponent(c);
            }
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.m_Parent == (object)go.transform && child.m_GameObject.m_ActiveSelf) ActivateTree(child.m_GameObject);
        }

        // OnDisable and coroutine stop for the part of the tree that was active (root's own flag is ignored).
        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.m_Components.ToArray()) DeactivateComponent(c, true);
            foreach (var child in go.transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) DeactivateTree(child.m_GameObject);
        }

        static void RunStarts()
        {
            while (s_StartQueue.Count > 0)
            {
                var batch = s_StartQueue;
                s_StartQueue = new List<Component>();
                foreach (var c in batch)
                {
                    c.m_StartQueued = false;
                    if (c.m_Destroyed || c.m_Started || !c.IsEnabled || !c.m_GameObject.IsLive) continue;
                    c.m_Started = true;
                    var m = c.m_Messages.Start;
                    if (m == null) continue;
                    var result = Call(c, m);
                    if (m.ReturnsEnumerator && result is System.Collections.IEnumerator e && c is MonoBehaviour mb)
                        mb.StartCoroutine(e);
                }
            }
        }

        static void Broadcast(Func<MessageTable, Msg> pick)
        {
            for (int i = 0, n = s_Components.Count; i < n; i++)
            {
                var c = s_Components[i];
                if (c.m_Destroyed || !c.m_Started) continue;
                var m = pick(c.m_Messages);
                if (m == null || !c.IsEnabled || !c.m_GameObject.IsLive) continue;
                Call(c, m);
            }
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (Object.IsNull(obj)) return;
            s_DestroyQueue.Add((obj, Time.s_Time + Math.Max(0f, delay)));
        }

        static void RunDestroys()
        {
            for (int guard = 0; guard < 100 && s_DestroyQueue.Count > 0; guard++)
            {
                double now = Time.s_Time + 1e-6;
                var due = s_DestroyQueue.FindAll(e => e.time <= now);
                if (due.Count == 0) return;
                s_DestroyQueue.RemoveAll(e => e.time <= now);
                foreach (var e in due) DestroyNow(e.obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            switch (obj)
            {
                case GameObject go: DestroyGameObject(go); break;
                case Transform t: Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead."); break;
                case Component c: DestroyComponent(c); break;
                default: obj.m_Destroyed = true; break;
            }
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.IsLive) DeactivateTree(go);
            var all = new List<GameObject>();
            CollectTree(go, all);
            foreach (var g in all)
                foreach (var c in g.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
                    if (c.m_Awoken && c.m_Messages.OnDestroy != null) Call(c, c.m_Messages.OnDestroy);
                }
            foreach (var g in all)
            {
                foreach (var c in g.m_Components) c.m_Destroyed = true;
                g.m_Destroyed = true;
            }
            var parent = go.transform.m_Parent;
            if ((object)parent != null) parent.m_Children.Remove(go.transform);
        }

        static void CollectTree(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var child in go.transform.m_Children) CollectTree(child.m_GameObject, all);
        }

        static void DestroyComponent(Component c)
        {
            if (c.m_GameObject.IsLive) DeactivateComponent(c, true);
            else if (c is MonoBehaviour mb) Scheduler.StopAll(mb);
            if (c.m_Awoken && c.m_Messages.OnDestroy != null) Call(c, c.m_Messages.OnDestroy);
            c.m_Destroyed = true;
            c.m_GameObject.m_Components.Remove(c);
        }
    }
}
