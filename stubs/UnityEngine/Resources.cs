// Stand-in for Unity's Resources: assets read from files under EngineHost.ResourcesPath.
//
// File formats (paths as given to Resources.Load, without extension; matched case-insensitively):
// - ScriptableObject: <path>.json = {"$type": "TreeConfig", ...serialized fields...}. "$type" is the class
//   name (simple or full). Without "$type" the requested type is used if it is a concrete ScriptableObject.
// - Prefab: <path>.json = {"name": "x", "active": true, "tag": "Untagged", "layer": 0,
//     "components": [{"type": "RectTransform", "sizeDelta": {"x": 10, "y": 2}},
//                    {"type": "LoadingView", "enabled": true, "viewIndex": "uiLoading", "baseAnimation": {"$ref": ""}}],
//     "children": [ ...objects of the same form... ]}
//   "type" is a simple or full class name; every other key sets the serialized field of that name, else a
//   public writable property (Transform.localPosition/localScale/localEulerAngles, RectTransform.sizeDelta/
//   anchoredPosition/pivot, ...). An object without a Transform entry gets a plain
//   Transform. The root's name defaults to the file name.
// - Values: numbers, strings, bools; enums by name or number; arrays (for arrays and List<T>); objects for
//   [Serializable] classes/structs and Vector2/3, Quaternion, Color ({"x":..}, {"r":..}); Rect and Bounds by
//   their properties ({"x","y","width","height"}, {"center","size"}).
//   {"$ref": "a/b"} = an object of the same prefab by path from its root ("" = the root); the declared type
//   picks what is returned (GameObject, its transform, or its first component of that type/interface;
//   "$component": "TypeName" picks a specific one). {"$asset": "Some/Path"} = Resources.Load(path, declared type).
// - TextAsset: <path>.txt, <path>.json or <path>.bytes.
// - Art: Sprite, Texture2D and any other requested Object type (not GameObject, Component or
//   ScriptableObject) with a public parameterless constructor: a blank object named after the path's last
//   part; a <path>.json object, if present, sets its fields/properties. Sprite sheet: LoadAll<Sprite>(path)
//   reads <path>.json = ["name1", "name2", ...], one blank Sprite per name.
// - Missing files give null. Prefabs are built outside the scene (no messages, not found by Find*); only
//   Instantiate makes a live copy. Loaded assets are cached per path until EngineHost.Reset.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, object> s_Cache = new Dictionary<string, object>();
        static readonly Dictionary<string, string> s_Files = new Dictionary<string, string>();

        internal static void ClearCache()
        {
            s_Cache.Clear();
            s_Files.Clear();
        }

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path);
            if (path == null) return null;
            string json = FindFile(path + ".json");
            if (type == typeof(TextAsset)) return LoadText(path, FindFile(path + ".txt") ?? json ?? FindFile(path + ".bytes"));

            bool wantsJson = type == typeof(Object) || type == typeof(GameObject) || type.IsInterface
                || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type);
            if (json != null && wantsJson) return Pick(LoadJsonAsset(path, json, type), type);
            if (type == typeof(Object))
            {
                string text = FindFile(path + ".txt") ?? FindFile(path + ".bytes");
                return text != null ? LoadText(path, text) : null;
            }
            if (IsPlaceholderType(type)) return LoadPlaceholder(path, type, json);
            return null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var all = LoadAll(path, typeof(T));
            var result = new T[all.Length];
            for (int i = 0; i < all.Length; i++) result[i] = (T)all[i];
            return result;
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            path = Normalize(path) ?? "";
            var result = new List<Object>();
            if (type.IsAssignableFrom(typeof(Sprite)) && LoadSheet(path) is Sprite[] sheet && sheet.Length > 0)
                return sheet;
            string dir = FindDirectory(path);
            if (dir != null)
            {
                var files = new List<string>(Directory.GetFiles(dir, "*", SearchOption.AllDirectories));
                files.Sort(StringComparer.Ordinal);
                var seen = new HashSet<string>();
                foreach (var f in files)
                {
                    string ext = Path.GetExtension(f).ToLowerInvariant();
                    if (ext != ".json" && ext != ".txt" && ext != ".bytes") continue;
                    string rel = Path.GetRelativePath(EngineHost.ResourcesPath, f).Replace('\\', '/');
                    rel = rel.Substring(0, rel.Length - ext.Length);
                    if (!seen.Add(rel)) continue;
                    var o = Load(rel, type);
                    if (o != null) result.Add(o);
                }
            }
            else
            {
                var one = Load(path, type);
                if (one != null) result.Add(one);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Unlike Unity, which frees the loaded asset's memory and rejects GameObjects and
        /// components with an error, this stub destroys nothing: it only removes cache entries that
        /// hold this exact object. A prefab root, placeholder or text asset is then built anew by
        /// the next Load of its path, while the old object stays as it was. A component returned by
        /// Pick is never a cache value, so passing one removes nothing.
        /// </summary>
        public static void UnloadAsset(Object assetToUnload)
        {
            var keys = new List<string>();
            foreach (var kv in s_Cache) if (ReferenceEquals(kv.Value, assetToUnload)) keys.Add(kv.Key);
            foreach (var k in keys) s_Cache.Remove(k);
        }

        static string Normalize(string path)
        {
            if (path == null) return null;
            return path.Replace('\\', '/').Trim('/');
        }

        static Object Pick(Object asset, Type type)
        {
            if (asset == null || type.IsInstanceOfType(asset)) return asset;
            if (asset is GameObject go)
                foreach (var c in go.m_Components) if (type.IsInstanceOfType(c)) return c;
            return null;
        }

        static bool IsPlaceholderType(Type t) =>
            typeof(Object).IsAssignableFrom(t) && t != typeof(Object) && t != typeof(TextAsset) && !t.IsAbstract
            && t != typeof(GameObject) && !typeof(Component).IsAssignableFrom(t) && !typeof(ScriptableObject).IsAssignableFrom(t)
            && t.GetConstructor(Type.EmptyTypes) != null;

        static string LastPart(string path) => path.Substring(path.LastIndexOf('/') + 1);

        static TextAsset LoadText(string path, string file)
        {
            if (file == null) return null;
            string key = "text|" + file;
            if (s_Cache.TryGetValue(key, out var cached)) return (TextAsset)cached;
            var asset = new TextAsset(File.ReadAllBytes(file)) { name = LastPart(path) };
            s_Cache[key] = asset;
            return asset;
        }

        static Object LoadPlaceholder(string path, Type type, string json)
        {
            string key = type.FullName + "|" + path.ToLowerInvariant();
            if (s_Cache.TryGetValue(key, out var cached)) return (Object)cached;
            var asset = (Object)Activator.CreateInstance(type);
            asset.name = LastPart(path);
            s_Cache[key] = asset;
            if (json != null)
            {
                using var doc = Parse(json);
                if (doc != null && doc.RootElement.ValueKind == JsonValueKind.Object)
                    Serializer.ReadInto(doc.RootElement, asset, new RefResolver(null, path));
            }
            return asset;
        }

        static Sprite[] LoadSheet(string path)
        {
            string json = FindFile(path + ".json");
            if (json == null) return null;
            string key = "sheet|" + json;
            if (s_Cache.TryGetValue(key, out var cached)) return (Sprite[])cached;
            using var doc = Parse(json);
            if (doc == null || doc.RootElement.ValueKind != JsonValueKind.Array) return null;
            var sprites = new List<Sprite>();
            foreach (var e in doc.RootElement.EnumerateArray()) sprites.Add(new Sprite { name = e.GetString() });
            var result = sprites.ToArray();
            s_Cache[key] = result;
            return result;
        }

        static JsonDocument Parse(string file)
        {
            try { return JsonDocument.Parse(File.ReadAllText(file), Serializer.DocOptions); }
            catch (JsonException e)
            {
                Debug.LogError($"Resources: cannot parse {file}: {e.Message}");
                return null;
            }
        }

        // A ScriptableObject ("$type" or a requested ScriptableObject type), else a prefab.
        static Object LoadJsonAsset(string path, string file, Type requested)
        {
            string key = "json|" + file;
            if (s_Cache.TryGetValue(key, out var cached)) return (Object)cached;
            using var doc = Parse(file);
            if (doc == null || doc.RootElement.ValueKind != JsonValueKind.Object)
                return requested == typeof(Object) ? LoadText(path, file) : null;
            var root = doc.RootElement;
            Type soType = null;
            if (root.TryGetProperty("$type", out var typeName))
            {
                soType = EngineHost.FindType(typeName.GetString());
                if (soType == null || !typeof(Object).IsAssignableFrom(soType) || soType.IsAbstract
                    || typeof(Component).IsAssignableFrom(soType) || soType == typeof(GameObject))
                {
                    Debug.LogError($"Resources: {path}: unknown asset type '{typeName.GetString()}'.");
                    return null;
                }
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(requested) && !requested.IsAbstract && requested != typeof(ScriptableObject))
                soType = requested;

            if (soType != null)
            {
                var asset = typeof(ScriptableObject).IsAssignableFrom(soType)
                    ? ScriptableObject.CreateInstance(soType) : (Object)Serializer.New(soType);
                asset.name = LastPart(path);
                s_Cache[key] = asset;
                Serializer.ReadInto(root, asset, new RefResolver(null, path));
                return asset;
            }
            if (requested == typeof(Object) && !root.TryGetProperty("components", out _) && !root.TryGetProperty("children", out _))
                return LoadText(path, file);
            return BuildPrefab(path, root, key);
        }

        static GameObject BuildPrefab(string path, JsonElement json, string key)
        {
            var pending = new List<(Component, JsonElement)>();
            var root = BuildObject(json, null, pending, LastPart(path), path);
            s_Cache[key] = root;
            var resolver = new RefResolver(root, path);
            foreach (var (c, e) in pending)
                foreach (var p in e.EnumerateObject())
                {
                    if (p.Name == "type" || p.Name.StartsWith("$")) continue;
                    if (p.Name == "enabled" && c is Behaviour b)
                    {
                        b.m_Enabled = p.Value.ValueKind != JsonValueKind.False;
                        continue;
                    }
                    Serializer.ReadMember(c, p.Name, p.Value, resolver);
                }
            return root;
        }

        static GameObject BuildObject(JsonElement e, Transform parent, List<(Component, JsonElement)> pending, string defaultName, string path)
        {
            string name = e.TryGetProperty("name", out var n) ? n.GetString() : defaultName;
            var go = new GameObject(name, false, true);
            if (e.TryGetProperty("active", out var active)) go.m_ActiveSelf = active.ValueKind != JsonValueKind.False;
            if (e.TryGetProperty("tag", out var tag)) go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            if (e.TryGetProperty("components", out var comps))
                foreach (var ce in comps.EnumerateArray())
                {
                    string typeName = ce.TryGetProperty("type", out var tn) ? tn.GetString() : null;
                    var type = EngineHost.FindType(typeName);
                    var c = type != null && typeof(Component).IsAssignableFrom(type) ? go.AddComponent(type) : null;
                    if (c == null) Debug.LogError($"Resources: {path}: cannot add component '{typeName}' to '{name}'.");
                    else pending.Add((c, ce));
                }
            if (parent != null) go.transform.SetParentInternal(parent, false);
            if (e.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray()) BuildObject(ch, go.transform, pending, "GameObject", path);
            return go;
        }

        sealed class RefResolver : IRefResolver
        {
            readonly GameObject m_Root;
            readonly string m_Path;

            public RefResolver(GameObject root, string path) { m_Root = root; m_Path = path; }

            public bool TryResolve(JsonElement e, Type type, out object result)
            {
                result = null;
                if (e.TryGetProperty("$asset", out var asset))
                {
                    var assetType = typeof(Object).IsAssignableFrom(type) || type.IsInterface ? type : typeof(Object);
                    result = Load(asset.GetString(), assetType);
                    if (result == null) Debug.LogWarning($"Resources: {m_Path}: asset '{asset.GetString()}' not found.");
                    return true;
                }
                if (!e.TryGetProperty("$ref", out var r)) return false;
                var t = m_Root?.transform.Find(r.GetString() ?? "");
                if ((object)t == null)
                {
                    Debug.LogWarning($"Resources: {m_Path}: reference '{r.GetString()}' not found.");
                    return true;
                }
                var go = t.m_GameObject;
                string compName = e.TryGetProperty("$component", out var cn) ? cn.GetString() : null;
                if (compName == null && (type == typeof(GameObject) || type == typeof(Object) || type == typeof(object)))
                    result = go;
                else
                    foreach (var c in go.m_Components)
                        if (type.IsInstanceOfType(c) && (compName == null || c.GetType().Name == compName || c.GetType().FullName == compName))
                        {
                            result = c;
                            break;
                        }
                if (result == null) Debug.LogWarning($"Resources: {m_Path}: '{r.GetString()}' has no {compName ?? type.Name}.");
                return true;
            }
        }

        static string FindDirectory(string path)
        {
            string full = Resolve(path);
            return full != null && Directory.Exists(full) ? full : null;
        }

        static string FindFile(string relative)
        {
            string full = Resolve(relative);
            return full != null && File.Exists(full) ? full : null;
        }

        // Exact path first, then a case-insensitive walk (Unity's lookup ignores case).
        static string Resolve(string relative)
        {
            if (s_Files.TryGetValue(relative, out var hit)) return hit;
            string root = EngineHost.ResourcesPath;
            string full = relative.Length == 0 ? root : Path.Combine(root, relative);
            if (!File.Exists(full) && !Directory.Exists(full))
            {
                full = Directory.Exists(root) ? root : null;
                foreach (var part in relative.Split('/'))
                {
                    if (full == null || part.Length == 0) continue;
                    string match = null;
                    if (Directory.Exists(full))
                        foreach (var entry in Directory.EnumerateFileSystemEntries(full))
                            if (string.Equals(Path.GetFileName(entry), part, StringComparison.OrdinalIgnoreCase)) { match = entry; break; }
                    full = match;
                }
            }
            s_Files[relative] = full;
            return full;
        }
    }
}
