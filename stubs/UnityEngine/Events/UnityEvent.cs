// Stand-in for Unity's UnityEngine.Events: UnityAction, UnityEventBase, UnityEvent and UnityEvent<T0>.
//
// An event holds persistent calls (what the inspector wires; serialized, so prefab JSON sets them and
// Instantiate copies them, pointed at the copy) and runtime listeners (AddListener; not serialized).
// Invoke runs the persistent calls in order, then the runtime listeners in order.
// Prefab JSON, under the event's field or property name (e.g. Button's "onClick", UIElement's
// "OnInAnimationsFinish", an EventTrigger entry's "callback"):
//   "onClick": {"calls": [
//       {"target": {"$ref": "", "$component": "ShopShovelDialog"}, "method": "Exchange"},
//       {"target": {"$ref": "panel"}, "method": "SetActive", "boolArgument": false},
//       {"target": {"$ref": "", "$component": "Foo"}, "method": "OnDown", "dynamic": true}]}
// - "target": an object of the same prefab ("$ref" = path from the root, "" = the root; "$component" =
//   a component type name, else the GameObject itself).
// - "method": a method of the target's type found by name, public or not (the most-derived declaration
//   wins), taking no parameter or one that gets the static argument of its type: "intArgument",
//   "floatArgument", "stringArgument", "boolArgument" or "objectArgument" (an Object: "$ref"/"$asset"; a
//   GameObject given for a component parameter passes its component of that type).
//   If the name has both forms, the one-parameter form is used when its argument is given (not default).
// - "dynamic": true passes the event's own arguments instead (UnityEvent<T0>.Invoke(arg)).
// A call whose target is missing or destroyed is skipped; a method that does not fit logs an error.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    [Serializable]
    class PersistentCall
    {
        public Object target;
        public string method;
        public bool dynamic;
        public int intArgument;
        public float floatArgument;
        public string stringArgument;
        public bool boolArgument;
        public Object objectArgument;

        public void Invoke(object[] eventArgs, Type[] eventTypes)
        {
            if (Object.IsNull(target) || string.IsNullOrEmpty(method)) return;
            var m = Find(eventTypes);
            if (m == null)
            {
                Debug.LogError($"UnityEvent: {target.GetType().Name} has no method '{method}' fitting this call.");
                return;
            }
            var ps = m.GetParameters();
            object[] args = ps.Length == 0 ? null : dynamic ? eventArgs : new[] { Argument(ps[0].ParameterType) };
            m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        MethodInfo Find(Type[] eventTypes)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var t = target.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                MethodInfo found = null;
                int best = -1;
                foreach (var m in t.GetMethods(flags))
                {
                    if (m.Name != method || m.ContainsGenericParameters) continue;
                    var ps = m.GetParameters();
                    int score = dynamic ? (Takes(ps, eventTypes) ? 0 : -1)
                        : ps.Length == 0 ? 1
                        : ps.Length == 1 && IsStatic(ps[0].ParameterType) ? (HasArgument(ps[0].ParameterType) ? 2 : 0)
                        : -1;
                    if (score > best) { best = score; found = m; }
                }
                if (found != null) return found;
            }
            return null;
        }

        static bool Takes(ParameterInfo[] ps, Type[] types)
        {
            if (ps.Length != types.Length) return false;
            for (int i = 0; i < ps.Length; i++) if (!ps[i].ParameterType.IsAssignableFrom(types[i])) return false;
            return true;
        }

        static bool IsStatic(Type p) =>
            p == typeof(int) || p == typeof(float) || p == typeof(string) || p == typeof(bool) || typeof(Object).IsAssignableFrom(p);

        bool HasArgument(Type p) =>
            p == typeof(int) ? intArgument != 0 : p == typeof(float) ? floatArgument != 0f
            : p == typeof(string) ? !string.IsNullOrEmpty(stringArgument) : p == typeof(bool) ? boolArgument : !Object.IsNull(objectArgument);

        object Argument(Type p)
        {
            if (p == typeof(int)) return intArgument;
            if (p == typeof(float)) return floatArgument;
            if (p == typeof(string)) return stringArgument;
            if (p == typeof(bool)) return boolArgument;
            if (Object.IsNull(objectArgument)) return null;
            if (p.IsInstanceOfType(objectArgument)) return objectArgument;
            return objectArgument is GameObject go && typeof(Component).IsAssignableFrom(p) ? go.GetComponent(p) : null;
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        List<PersistentCall> calls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Listeners = new List<Delegate>();

        internal void Add(Delegate listener)
        {
            if (listener != null) (m_Listeners ??= new List<Delegate>()).Add(listener);
        }

        public void RemoveAllListeners() => m_Listeners?.Clear();

        // Persistent calls first; returns the runtime listeners as they were when Invoke began.
        internal Delegate[] InvokePersistent(object[] args, Type[] types)
        {
            var listeners = m_Listeners?.ToArray() ?? Array.Empty<Delegate>();
            if (calls != null) foreach (var c in calls.ToArray()) c?.Invoke(args, types);
            return listeners;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);

        public void Invoke()
        {
            foreach (UnityAction l in InvokePersistent(Array.Empty<object>(), Type.EmptyTypes)) l();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> l in InvokePersistent(new object[] { arg0 }, new[] { typeof(T0) })) l(arg0);
        }
    }
}
