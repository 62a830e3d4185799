// Stand-in for Unity's message lookup: methods found by name, public or private, on the most-derived declaration.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Looks up message methods on a type by reflection and caches the results in static
    /// dictionaries, per type and per (type, name, limit). For builds a MessageTable of the ten
    /// messages, where only OnApplicationPause may take one argument, and sets IsEmpty when none
    /// are found. Find stops its upward search before UnityEngine.Object.
    /// </summary>
    internal sealed class Msg
    {
        public MethodInfo Method;
        public int Argc;
        public bool ReturnsEnumerator;
    }

    internal sealed class MessageTable
    {
        public Msg Awake, OnEnable, Start, Update, LateUpdate, FixedUpdate, OnDisable, OnDestroy, OnApplicationPause, OnApplicationQuit;
        public bool IsEmpty;

        static readonly Dictionary<Type, MessageTable> s_Tables = new Dictionary<Type, MessageTable>();
        static readonly Dictionary<(Type, string, int), Msg> s_Methods = new Dictionary<(Type, string, int), Msg>();

        public static MessageTable For(Type t)
        {
            if (s_Tables.TryGetValue(t, out var table)) return table;
            table = new MessageTable
            {
                Awake = Find(t, "Awake", 0), OnEnable = Find(t, "OnEnable", 0), Start = Find(t, "Start", 0),
                Update = Find(t, "Update", 0), LateUpdate = Find(t, "LateUpdate", 0), FixedUpdate = Find(t, "FixedUpdate", 0),
                OnDisable = Find(t, "OnDisable", 0), OnDestroy = Find(t, "OnDestroy", 0),
                OnApplicationPause = Find(t, "OnApplicationPause", 1), OnApplicationQuit = Find(t, "OnApplicationQuit", 0),
            };
            table.IsEmpty = table.Awake == null && table.OnEnable == null && table.Start == null && table.Update == null
                && table.LateUpdate == null && table.FixedUpdate == null && table.OnDisable == null && table.OnDestroy == null
                && table.OnApplicationPause == null && table.OnApplicationQuit == null;
            s_Tables[t] = table;
            return table;
        }

        // Walks from the concrete type up; the first type declaring the name wins (its overload with the
        // most parameters up to maxArgs), so a subclass's private method hides the base's.
        public static Msg Find(Type type, string name, int maxArgs)
        {
            if (string.IsNullOrEmpty(name)) return null;
            var key = (type, name, maxArgs);
            if (s_Methods.TryGetValue(key, out var msg)) return msg;
            for (var t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool declared = false;
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.ContainsGenericParameters) continue;
                    declared = true;
                    int argc = m.GetParameters().Length;
                    if (argc <= maxArgs && (msg == null || argc > msg.Argc))
                        msg = new Msg { Method = m, Argc = argc, ReturnsEnumerator = typeof(IEnumerator).IsAssignableFrom(m.ReturnType) };
                }
                if (declared) break;
            }
            s_Methods[key] = msg;
            return msg;
        }
    }
}
