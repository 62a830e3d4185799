// Stand-in for Unity's PlayerPrefs: one JSON file "PlayerPrefs.json" in EngineHost.DataPath, written on every change.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static readonly object s_Lock = new object();
        static Dictionary<string, object> s_Values;
        static string s_LoadedFrom;

        static string FilePath => Path.Combine(EngineHost.DataPath, "PlayerPrefs.json");

        static Dictionary<string, object> Values
        {
            get
            {
                if (s_Values == null || s_LoadedFrom != EngineHost.DataPath) Reload();
                return s_Values;
            }
        }

        // File: {"int": {"key": 1}, "float": {"key": 0.5}, "string": {"key": "text"}}.
        internal static void Reload()
        {
            lock (s_Lock)
            {
                s_Values = new Dictionary<string, object>();
                s_LoadedFrom = EngineHost.DataPath;
                if (!File.Exists(FilePath)) return;
                try
                {
                    using var doc = JsonDocument.Parse(File.ReadAllText(FilePath));
                    foreach (var section in doc.RootElement.EnumerateObject())
                        foreach (var p in section.Value.EnumerateObject())
                            s_Values[p.Name] = section.Name == "int" ? p.Value.GetInt32()
                                : section.Name == "float" ? (object)p.Value.GetSingle() : p.Value.GetString();
                }
                catch (JsonException e) { Debug.LogError("PlayerPrefs: cannot read " + FilePath + ": " + e.Message); }
            }
        }

        public static void Save()
        {
            lock (s_Lock)
            {
                Directory.CreateDirectory(EngineHost.DataPath);
                using var stream = File.Create(FilePath);
                using var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true });
                w.WriteStartObject();
                foreach (var section in new[] { "int", "float", "string" })
                {
                    w.WriteStartObject(section);
                    foreach (var kv in Values)
                    {
                        if (section == "int" && kv.Value is int i) w.WriteNumber(kv.Key, i);
                        else if (section == "float" && kv.Value is float f) w.WriteNumber(kv.Key, f);
                        else if (section == "string" && kv.Value is string s) w.WriteString(kv.Key, s);
                    }
                    w.WriteEndObject();
                }
                w.WriteEndObject();
            }
        }

        static void Set(string key, object value)
        {
            lock (s_Lock) Values[key] = value;
            // Unity keeps set values in memory and writes them to disk only on Save or when the
            // application quits; here each Set rewrites the whole file at once, so no change is
            // ever held unsaved.
            Save();
        }

        static T Get<T>(string key, T defaultValue)
        {
            lock (s_Lock) return Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;
        }

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key) => Get(key, 0);
        public static int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public static string GetString(string key) => Get(key, "");
        public static string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public static bool HasKey(string key) { lock (s_Lock) return Values.ContainsKey(key); }
    }
}
