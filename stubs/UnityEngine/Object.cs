// Stand-in for Unity's Object (UnityEngine.Object): identity, fake null, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Gives each object an id from a shared counter and treats destroyed objects as null in ==,
    /// Equals, ToString and bool conversion. Instantiate of a GameObject, or of a Component through
    /// its GameObject, copies the whole tree with CopyTree, which records each original-to-copy
    /// pair. Clone then places the copy, remaps serialized references through those pairs and
    /// activates it through EngineHost, and it returns the copy matching what was passed in. Other
    /// objects go to CloneAsset, which builds either a new ScriptableObject with copied fields or a
    /// memberwise copy with a fresh id. Destroy is queued through EngineHost, while
    /// DestroyImmediate acts at once.
    /// </summary>
    public class Object
    {
        static int s_NextId;
        internal int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
        internal bool m_Destroyed;
        string m_Name = "";

        public string name { get => GetObjectName(); set => SetObjectName(value); }
        internal virtual string GetObjectName() => m_Name;
        internal virtual void SetObjectName(string value) => m_Name = value ?? "";

        public int GetInstanceID() => m_InstanceID;

        public override string ToString() => IsNull(this) ? "null" : $"{name} ({GetType().FullName})";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => m_InstanceID;

        internal static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            return xn || yn ? xn && yn : ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static Object Instantiate(Object original) => Clone(original, null, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent) => Clone(original, parent, false, false, default, default);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) =>
            Clone(original, parent, instantiateInWorldSpace, false, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) =>
            Clone(original, parent, true, true, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            (T)Instantiate((Object)original, position, rotation, parent);

        public static void Destroy(Object obj) => EngineHost.QueueDestroy(obj, 0f);
        public static void DestroyImmediate(Object obj) => EngineHost.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (IsNull(go)) return;
            EngineHost.SetPersistent(go.transform.root.gameObject, true);
        }

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T), false);
        public static T FindObjectOfType<T>(bool includeInactive) where T : Object => (T)FindObjectOfType(typeof(T), includeInactive);
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            var found = EngineHost.FindObjects(type, includeInactive, true);
            return found.Count > 0 ? found[0] : null;
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType<T>(false);
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var found = EngineHost.FindObjects(typeof(T), includeInactive, false);
            var result = new T[found.Count];
            for (int i = 0; i < result.Length; i++) result[i] = (T)found[i];
            return result;
        }

        // Builds the whole copy (scene objects, no messages), copies serialized fields with references
        // into the original remapped to the copy, places it, then runs Awake/OnEnable.
        static Object Clone(Object original, Transform parent, bool worldStays, bool hasPose, Vector3 pos, Quaternion rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return CloneAsset(original);

            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(src, map);
            copy.name = src.name + "(Clone)";
            Transform st = src.transform, ct = copy.transform;
            if (IsNull(parent)) parent = null;
            if (hasPose)
            {
                ct.SetParentInternal(parent, false);
                ct.position = pos;
                ct.rotation = rot;
            }
            else if (parent != null)
            {
                ct.SetParentInternal(parent, false);
                if (worldStays) { ct.position = st.position; ct.rotation = st.rotation; }
            }
            else
            {
                ct.m_LocalPosition = st.position;
                ct.m_LocalRotation = st.rotation;
            }
            Func<Object, Object> remap = o => (object)o != null && map.TryGetValue(o, out var m) ? m : o;
            foreach (var kv in map)
                if (kv.Key is Component c && !(c is Transform)) Serializer.CopyFields(c, kv.Value, remap);
            EngineHost.ActivateTree(copy);
            return original is Component ? map[original] : copy;
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name, true, false);
            go.m_ActiveSelf = src.m_ActiveSelf;
            go.m_Tag = src.m_Tag;
            go.layer = src.layer;
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(nc);
                map[c] = nc;
                if (c is Transform t) ((Transform)nc).CopyLocal(t);
                else if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
            }
            foreach (var child in src.transform.m_Children)
            {
                var cg = CopyTree(child.gameObject, map);
                cg.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cg.transform);
            }
            return go;
        }

        static Object CloneAsset(Object original)
        {
            Object copy;
            if (original is ScriptableObject)
            {
                copy = ScriptableObject.CreateInstance(original.GetType());
                Serializer.CopyFields(original, copy, o => o);
            }
            else
            {
                copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
            }
            copy.name = original.name + "(Clone)";
            return copy;
        }
    }
}
