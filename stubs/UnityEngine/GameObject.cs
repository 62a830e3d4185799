// Stand-in for Unity's GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal bool m_InScene;
        internal bool m_Persistent;
        internal string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true, true) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        // Prefab assets are built with inScene = false: no messages, invisible to Find.
        internal GameObject(string name, bool inScene, bool withTransform)
        {
            this.name = name;
            m_InScene = inScene;
            if (inScene) EngineHost.RegisterObject(this);
            if (withTransform) Attach(new Transform());
        }

        public Transform transform => m_Components.Count > 0 ? (Transform)m_Components[0] : null;
        public GameObject gameObject => this;
        /// <summary>
        /// Any string is accepted as a tag and null becomes "Untagged"; Unity rejects a tag that is
        /// not defined in its tag list, and its CompareTag reports such a tag too.
        /// </summary>
        public string tag { get => m_Tag; set => m_Tag = value ?? "Untagged"; }
        /// <summary>
        /// Any int is stored here, while Unity only accepts layers 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool CompareTag(string tag) => m_Tag == tag;

        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy
        {
            get
            {
                for (var t = transform; (object)t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }
        internal bool IsLive => m_InScene && !m_Destroyed && activeInHierarchy;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value) return;
            bool was = IsLive;
            m_ActiveSelf = value;
            bool now = IsLive;
            if (!was && now) EngineHost.ActivateTree(this);
            else if (was && !now) EngineHost.DeactivateTree(this);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            c.m_Messages = MessageTable.For(c.GetType());
            if (c.m_Messages.IsEmpty) c.m_Started = true;
            m_Components.Add(c);
            if (m_InScene) EngineHost.RegisterComponent(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            // There is no check for DisallowMultipleComponent, so a second such component is
            // added, where Unity refuses it.
            if (componentType == null || !typeof(Component).IsAssignableFrom(componentType) || componentType.IsAbstract)
            {
                Debug.LogError($"AddComponent: '{componentType}' is not a concrete Component type.");
                return null;
            }
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(transform is RectTransform)) return ReplaceTransform();
                return componentType.IsInstanceOfType(transform) ? transform : null;
            }
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (IsLive) EngineHost.ActivateComponent(c);
            return c;
        }

        RectTransform ReplaceTransform()
        {
            var old = transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.m_Messages = MessageTable.For(typeof(RectTransform));
            rt.m_Started = rt.m_Awoken = true;
            rt.CopyLocal(old);
            rt.m_Parent = old.m_Parent;
            if ((object)old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
            rt.m_Children = old.m_Children;
            foreach (var child in rt.m_Children) child.m_Parent = rt;
            old.m_Children = new List<Transform>();
            old.m_Parent = null;
            old.m_Destroyed = true;
            m_Components[0] = rt;
            if (m_InScene) EngineHost.RegisterComponent(rt);
            return rt;
        }

        public T GetComponent<T>()
        {
            foreach (var c in m_Components) if (c is T t) return t;
            return default;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default;
            var list = new List<T>();
            Collect(this, includeInactive, list, true);
            return list.Count > 0 ? list[0] : default;
        }

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(this, includeInactive, list, false);
            return list.ToArray();
        }

        static bool Collect<T>(GameObject go, bool includeInactive, List<T> list, bool firstOnly)
        {
            foreach (var c in go.m_Components)
                if (c is T t) { list.Add(t); if (firstOnly) return true; }
            foreach (var child in go.transform.m_Children)
                if ((includeInactive || child.m_GameObject.m_ActiveSelf) && Collect(child.m_GameObject, includeInactive, list, firstOnly))
                    return true;
            return false;
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (var t = transform; (object)t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                foreach (var c in t.m_GameObject.m_Components) if (c is T r) return r;
            }
            return default;
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy || m_Destroyed) return;
            bool received = false;
            foreach (var c in m_Components.ToArray())
            {
                if (!(c is MonoBehaviour) || c.m_Destroyed) continue;
                var m = MessageTable.Find(c.GetType(), methodName, 1);
                if (m == null) continue;
                received = true;
                EngineHost.Call(c, m, value);
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // Active scene objects only; "a/b" matches an object b whose parent is a ("/a/b": a is a root).
        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (var go in EngineHost.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && (object)t != null && t.m_GameObject.name == parts[i]) { t = t.m_Parent; i--; }
                if (i < 0 && (!rooted || (object)t == null)) return go;
            }
            return null;
        }

        /// <summary>
        /// An undefined tag just finds nothing and returns null here, while Unity throws for it.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (var go in EngineHost.SceneObjects())
                if (go.m_Tag == tag && go.activeInHierarchy) return go;
            return null;
        }
    }
}
