// Stand-in for Unity's serialization (one reflection serializer for JsonUtility, Instantiate and Resources) and JsonUtility.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    // Resolves {"$ref": ...} / {"$asset": ...} values while reading Resources files.
    internal interface IRefResolver
    {
        bool TryResolve(JsonElement value, Type type, out object result);
    }

    internal static class Serializer
    {
        const int MaxDepth = 10;
        static readonly Assembly s_Stubs = typeof(Object).Assembly;
        static readonly HashSet<Type> s_Core = new HashSet<Type>
        {
            typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(GameObject),
            typeof(Transform), typeof(RectTransform), typeof(ScriptableObject),
        };
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        internal static readonly JsonDocumentOptions DocOptions = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        // Unity's rules: public fields and [SerializeField] ones, not static/readonly/[NonSerialized], of a
        // serializable type; base class fields first. Stand-in types (this assembly) keep all their fields,
        // as Unity keeps the state of its built-in components.
        internal static FieldInfo[] Fields(Type type) => s_Fields.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (var k = t; k != null && k != typeof(object); k = k.BaseType) chain.Insert(0, k);
            var list = new List<FieldInfo>();
            foreach (var k in chain)
            {
                if (s_Core.Contains(k)) continue;
                foreach (var f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    bool wanted = f.IsPublic || f.IsDefined(typeof(SerializeField)) || k.Assembly == s_Stubs;
                    if (wanted && IsSerializable(f.FieldType)) list.Add(f);
                }
            }
            return list.ToArray();
        });

        static FieldInfo FieldNamed(Type t, string name)
        {
            foreach (var f in Fields(t)) if (f.Name == name) return f;
            return null;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (IsList(t)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }

        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static bool IsObject(Type t) => typeof(Object).IsAssignableFrom(t);

        static bool IsElement(Type t) => t.IsPrimitive || t.IsEnum || t == typeof(string) || IsObject(t) || IsComposite(t);

        static bool IsComposite(Type t) =>
            !t.IsPrimitive && !t.IsEnum && !t.IsArray && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters
            && !IsObject(t) && !IsList(t) && !typeof(Delegate).IsAssignableFrom(t)
            && t.Assembly != typeof(object).Assembly && !(t.Namespace ?? "").StartsWith("System")
            && (t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == s_Stubs));

        internal static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- deep copy (Instantiate) ----

        internal static void CopyFields(object src, object dst, Func<Object, Object> remap)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, remap, 0));
        }

        static object Copy(object v, Type t, Func<Object, Object> remap, int depth)
        {
            // A null field is copied as null here, lists, arrays and serializable class fields
            // included; Unity's Instantiate copies through its serializer, which turns a null
            // array or list into an empty one and a null serializable class field into a new
            // instance.
            if (v == null || t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
            if (IsObject(t)) return remap((Object)v);
            if (t.IsArray)
            {
                var a = (Array)v;
                var et = t.GetElementType();
                var r = Array.CreateInstance(et, a.Length);
                for (int i = 0; i < a.Length; i++) r.SetValue(Copy(a.GetValue(i), et, remap, depth), i);
                return r;
            }
            if (IsList(t))
            {
                var et = t.GetGenericArguments()[0];
                var r = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) r.Add(Copy(x, et, remap, depth));
                return r;
            }
            if (depth >= MaxDepth) return t.IsValueType ? Activator.CreateInstance(t) : null;
            var o = New(t);
            foreach (var f in Fields(t)) f.SetValue(o, Copy(f.GetValue(v), f.FieldType, remap, depth + 1));
            return o;
        }

        // ---- writing (JsonUtility.ToJson; enums as numbers, Object references as instance IDs) ----

        internal static string ToJson(object obj, bool pretty)
        {
            if (obj == null) return "";
            using var ms = new MemoryStream();
            using (var w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = pretty, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteComposite(w, obj, 0);
            return Encoding.UTF8.GetString(ms.ToArray());
        }

        static void WriteComposite(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth <= MaxDepth)
                foreach (var f in Fields(obj.GetType()))
                {
                    w.WritePropertyName(f.Name);
                    Write(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void Write(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) w.WriteStringValue((string)v ?? "");
            else if (t == typeof(bool)) w.WriteBooleanValue((bool)v);
            else if (t.IsEnum) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (t == typeof(float) || t == typeof(double))
            {
                double d = Convert.ToDouble(v, CultureInfo.InvariantCulture);
                if (double.IsNaN(d) || double.IsInfinity(d)) w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture));
                else if (t == typeof(float)) w.WriteNumberValue((float)v);
                else w.WriteNumberValue(d);
            }
            else if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
            else if (t.IsPrimitive) w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
            else if (IsObject(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", Object.IsNull((Object)v) ? 0 : ((Object)v).m_InstanceID);
                w.WriteEndObject();
            }
            else if (t.IsArray || IsList(t))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                if (v != null) foreach (var x in (IList)v) Write(w, x, et, depth);
                w.WriteEndArray();
            }
            else WriteComposite(w, v ?? New(t), depth + 1);
        }

        // ---- reading (JsonUtility.FromJson*, Resources) ----

        // Sets the fields named by the JSON object's keys; with a resolver (Resources) a key that is not a
        // serialized field may set a public writable property. Keys starting with '$' are skipped.
        internal static void ReadInto(JsonElement json, object target, IRefResolver resolver, int depth = 0)
        {
            if (json.ValueKind != JsonValueKind.Object) return;
            foreach (var p in json.EnumerateObject())
                if (!p.Name.StartsWith("$")) ReadMember(target, p.Name, p.Value, resolver, depth);
        }

        internal static void ReadMember(object target, string name, JsonElement value, IRefResolver resolver, int depth = 0)
        {
            var type = target.GetType();
            var f = FieldNamed(type, name);
            if (f != null)
            {
                f.SetValue(target, Read(value, f.FieldType, f.GetValue(target), resolver, depth));
                return;
            }
            if (resolver == null) return;
            PropertyInfo prop = null;
            for (var k = type; k != null && prop == null; k = k.BaseType)
                prop = k.GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly);
            if (prop != null && prop.GetSetMethod() != null && prop.GetIndexParameters().Length == 0)
                prop.SetValue(target, Read(value, prop.PropertyType, null, resolver, depth));
            else
                Debug.LogWarning($"Resources: {type.Name} has no serialized field or public property '{name}'.");
        }

        internal static object Read(JsonElement e, Type t, object existing, IRefResolver resolver, int depth)
        {
            if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
                return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (resolver != null && e.ValueKind == JsonValueKind.Object && resolver.TryResolve(e, t, out var resolved)) return resolved;
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(t, e.GetString(), true);
                return Enum.ToObject(t, e.TryGetInt64(out long n) ? n : (long)e.GetDouble());
            }
            if (t == typeof(bool))
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0)
                    || (e.ValueKind == JsonValueKind.String && bool.Parse(e.GetString()));
            if (t.IsPrimitive) return ReadNumber(e, t);
            if (IsObject(t) || t.IsInterface) return existing;
            if (t.IsArray || IsList(t))
            {
                if (e.ValueKind != JsonValueKind.Array) return existing;
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                foreach (var x in e.EnumerateArray()) items.Add(Read(x, et, null, resolver, depth));
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var l = (IList)Activator.CreateInstance(t);
                foreach (var x in items) l.Add(x);
                return l;
            }
            if (e.ValueKind != JsonValueKind.Object || depth >= MaxDepth) return existing;
            var o = existing ?? New(t);
            ReadInto(e, o, resolver, depth + 1);
            return o;
        }

        static object ReadNumber(JsonElement e, Type t)
        {
            var inv = CultureInfo.InvariantCulture;
            if (e.ValueKind == JsonValueKind.String)
            {
                string s = e.GetString();
                return t == typeof(char) && s.Length == 1 ? s[0] : Convert.ChangeType(double.Parse(s, inv), t, inv);
            }
            if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False)
                return Convert.ChangeType(e.ValueKind == JsonValueKind.True ? 1 : 0, t, inv);
            if (t == typeof(float) || t == typeof(double)) return Convert.ChangeType(e.GetDouble(), t, inv);
            if (t == typeof(ulong) && e.TryGetUInt64(out ulong u)) return u;
            if (e.TryGetInt64(out long l)) return Convert.ChangeType(l, t, inv);
            return Convert.ChangeType(Math.Round(e.GetDouble()), t, inv);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Unity also has ToJson(object, bool prettyPrint); this stub has only the compact form,
        /// although Serializer.ToJson can indent.
        /// </summary>
        public static string ToJson(object obj) => Serializer.ToJson(obj, false);

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            if (typeof(MonoBehaviour).IsAssignableFrom(type))
                throw new ArgumentException($"Cannot deserialize JSON to new instances of type '{type.Name}.'");
            // Unity's FromJson throws ArgumentException for every type derived from
            // UnityEngine.Object, ScriptableObject included; here a ScriptableObject type gets a
            // new instance filled from the JSON, and only MonoBehaviour types throw.
            object obj = typeof(ScriptableObject).IsAssignableFrom(type) ? ScriptableObject.CreateInstance(type) : Serializer.New(type);
            FromJsonOverwrite(json, obj);
            return obj;
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            // Unity throws ArgumentNullException when objectToOverwrite is null and the JSON is
            // not empty; this stub returns without doing anything.
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            try
            {
                using var doc = JsonDocument.Parse(json, Serializer.DocOptions);
                Serializer.ReadInto(doc.RootElement, objectToOverwrite, null);
            }
            catch (JsonException e) { throw new ArgumentException("JSON parse error: " + e.Message, e); }
        }
    }
}
