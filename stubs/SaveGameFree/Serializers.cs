// Stand-in for SaveGameFree's serializers: ISaveGameSerializer with its JSON, XML and binary forms.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using System.Xml.Serialization;
using UnityEngine;

namespace BayatGames.SaveGameFree.Serializers
{
    public interface ISaveGameSerializer
    {
        void Serialize<T>(T obj, Stream stream, Encoding encoding);
        T Deserialize<T>(Stream stream, Encoding encoding);
    }

    // The fields Unity's JsonUtility writes (public ones and [SerializeField] ones, of serializable types),
    // plus DateTime values, which save data keeps; enums as numbers.
    public class SaveGameJsonSerializer : ISaveGameSerializer
    {
        static readonly JsonSerializerOptions Options = new JsonSerializerOptions
        {
            IncludeFields = true,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { UnityFields } },
        };

        public void Serialize<T>(T obj, Stream stream, Encoding encoding)
        {
            byte[] bytes = encoding.GetBytes(ToJson(obj));
            stream.Write(bytes, 0, bytes.Length);
        }

        public T Deserialize<T>(Stream stream, Encoding encoding)
        {
            using var reader = new StreamReader(stream, encoding);
            return FromJson<T>(reader.ReadToEnd());
        }

        internal static string ToJson<T>(T obj) => JsonSerializer.Serialize(obj, Options);
        internal static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, Options);

        static void UnityFields(JsonTypeInfo info)
        {
            // Arrays, lists, strings and primitives keep System.Text.Json's own handling, so a
            // top-level list or number is written as JSON, which Unity's JsonUtility does not do.
            if (info.Kind != JsonTypeInfoKind.Object) return;
            info.Properties.Clear();
            var chain = new List<Type>();
            for (Type k = info.Type; k != null && k != typeof(object) && k != typeof(ValueType); k = k.BaseType) chain.Insert(0, k);
            foreach (Type k in chain)
                foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField))) continue;
                    if (!IsSerializable(f.FieldType)) continue;
                    // A null field of a serializable class is written and read back as null here,
                    // whereas Unity's serialization gives such a field a new object with default
                    // values.
                    JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                    p.Get = f.GetValue;
                    p.Set = f.SetValue;
                    info.Properties.Add(p);
                }
            if (info.CreateObject == null && !info.Type.IsValueType && !info.Type.IsAbstract)
            {
                ConstructorInfo ctor = info.Type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                Type type = info.Type;
                info.CreateObject = ctor != null ? () => ctor.Invoke(null) : () => RuntimeHelpers.GetUninitializedObject(type);
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsElement(t);
        }

        static bool IsElement(Type t) =>
            t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(DateTime)
            || (!t.IsAbstract && !t.IsInterface && !t.IsGenericTypeDefinition && !typeof(UnityEngine.Object).IsAssignableFrom(t)
                && !typeof(Delegate).IsAssignableFrom(t) && !(t.Namespace ?? "").StartsWith("System")
                && t.IsDefined(typeof(SerializableAttribute), false));
    }

    public class SaveGameXmlSerializer : ISaveGameSerializer
    {
        public void Serialize<T>(T obj, Stream stream, Encoding encoding)
        {
            using var writer = new StreamWriter(stream, encoding, 1024, true);
            new XmlSerializer(typeof(T)).Serialize(writer, obj);
        }

        public T Deserialize<T>(Stream stream, Encoding encoding)
        {
            using var reader = new StreamReader(stream, encoding);
            return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }
    }

    // .NET has no BinaryFormatter: the binary form holds the JSON serializer's text as one length-prefixed string.
    public class SaveGameBinarySerializer : ISaveGameSerializer
    {
        public void Serialize<T>(T obj, Stream stream, Encoding encoding)
        {
            using var writer = new BinaryWriter(stream, encoding, true);
            writer.Write(SaveGameJsonSerializer.ToJson(obj));
        }

        public T Deserialize<T>(Stream stream, Encoding encoding)
        {
            using var reader = new BinaryReader(stream, encoding);
            return SaveGameJsonSerializer.FromJson<T>(reader.ReadString());
        }
    }
}
