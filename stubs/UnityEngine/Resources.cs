// Stand-in for the engine (UnityEngine): Resources, TextAsset, AssetBundle. Text files shipped under
// <output>/Resources (.json/.txt/.bytes/...) load as TextAssets; art that is not shipped (prefabs,
// sprites, textures, sounds, ...) comes back as a blank placeholder of the requested type, except a
// prefab the host provides (stand-in only: EngineHost.RegisterPrefab(pathPrefix, build)): a GameObject
// load of a path starting with that prefix gets a prefab asset (an inactive template outside the
// scenes) that the host's build fills with the prefab's components and children; its still-null
// serialized fields then get blank objects as in a scene; the game instantiates it as usual. A shipped
// ".asset" file is a scriptable asset (a ScriptableObject or an animator controller): its serialized
// fields as JSON, with "m_Script" naming its class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_bytes;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_bytes = Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes, string name) { m_bytes = bytes; this.name = name; }
        public string text
        {
            get
            {
                int start = m_bytes.Length >= 3 && m_bytes[0] == 0xEF && m_bytes[1] == 0xBB && m_bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_bytes, start, m_bytes.Length - start);
            }
        }
        public override string ToString() { return text; }
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_asset;
        public Object asset { get { return m_asset; } }
    }

    public static class Resources
    {
        internal static readonly string[] TextExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".yaml", ".html", ".htm", ".fnt" };
        static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

        static readonly List<KeyValuePair<string, Action<GameObject>>> s_prefabs = new List<KeyValuePair<string, Action<GameObject>>>();

        internal static void Reset() { s_cache.Clear(); s_prefabs.Clear(); }

        internal static void RegisterPrefab(string pathPrefix, Action<GameObject> build)
        {
            s_prefabs.Add(new KeyValuePair<string, Action<GameObject>>(pathPrefix.Replace('\\', '/'), build));
        }

        // The host's prefab for a path, built into a new asset root; null when none is registered.
        static GameObject BuildPrefab(string path)
        {
            string p = path.Replace('\\', '/');
            foreach (KeyValuePair<string, Action<GameObject>> kv in s_prefabs)
            {
                if (!p.StartsWith(kv.Key, StringComparison.Ordinal)) continue;
                GameObject root = (GameObject)Engine.CreatePlaceholder(typeof(GameObject), Path.GetFileName(p));
                List<GameObject> saved = Engine.s_loadCapture;
                try
                {
                    kv.Value(root);
                    // Like a scene file, the prefab holds its objects wired: still-null serialized fields
                    // get blank objects, a few levels deep.
                    List<GameObject> level = new List<GameObject>();
                    AddTree(root, level);
                    for (int depth = 0; depth < 16 && level.Count > 0; depth++)
                    {
                        List<GameObject> made = new List<GameObject>();
                        Engine.s_loadCapture = made;
                        foreach (GameObject g in level)
                            if (!g.m_destroyed)
                                foreach (Component c in g.m_components.ToArray()) FieldCopier.FillNullFields(c);
                        level = made;
                    }
                }
                finally { Engine.s_loadCapture = saved; }
                return root;
            }
            return null;
        }

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        static void AddTree(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (Transform ch in go.transform.m_children) AddTree(ch.gameObject, list);
        }

        internal static string FindTextFile(string dir, string path)
        {
            if (string.IsNullOrEmpty(path) || !Directory.Exists(dir)) return null;
            string baseName = Path.Combine(dir, path.Replace('\\', '/'));
            foreach (string ext in TextExtensions)
                if (File.Exists(baseName + ext)) return baseName + ext;
            if (File.Exists(baseName) && Array.IndexOf(TextExtensions, Path.GetExtension(baseName).ToLowerInvariant()) >= 0) return baseName;
            return null;
        }

        // The asset for a path: a TextAsset when a text file is shipped and the type allows it, else a
        // blank placeholder of the type (GameObject when untyped); a missing TextAsset is null.
        internal static Object LoadFrom(string dir, string path, Type type, Dictionary<string, Object> cache)
        {
            if (path == null) return null;
            if (type == null) type = typeof(Object);
            string assetFile = Path.Combine(dir, path.Replace('\\', '/')) + ".asset";
            if (File.Exists(assetFile))
            {
                Object asset;
                string assetKey = dir + "|" + path + "|asset";
                if (!cache.TryGetValue(assetKey, out asset) || !asset) cache[assetKey] = asset = LoadScriptable(assetFile);
                if (asset != null && type.IsInstanceOfType(asset)) return asset;
            }
            string file = type.IsAssignableFrom(typeof(TextAsset)) ? FindTextFile(dir, path) : null;
            Type assetType = file != null ? typeof(TextAsset) : (type == typeof(Object) ? typeof(GameObject) : type);
            if (file == null && assetType == typeof(TextAsset)) return null;
            string key = dir + "|" + path + "|" + assetType.FullName;
            Object cached;
            if (cache.TryGetValue(key, out cached) && cached) return cached;
            Object result = null;
            if (file != null) result = new TextAsset(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
            else if (assetType == typeof(GameObject) || typeof(Component).IsAssignableFrom(assetType))
            {
                GameObject prefab = BuildPrefab(path);
                if (prefab != null) result = assetType == typeof(GameObject) ? prefab : prefab.GetComponent(assetType);
            }
            // A path with nothing shipped gets a blank placeholder of the requested type here (a
            // GameObject when untyped), unlike Unity, whose Resources.Load returns null for a
            // missing asset.
            if (result == null) result = Engine.CreatePlaceholder(assetType, Path.GetFileName(path));
            if (result != null) cache[key] = result;
            return result;
        }

        static Object LoadScriptable(string file)
        {
            string json = File.ReadAllText(file);
            string script;
            using (System.Text.Json.JsonDocument doc = System.Text.Json.JsonDocument.Parse(json))
                script = doc.RootElement.GetProperty("m_Script").GetString();
            Type t = Engine.FindType(script);
            if (t == null || !typeof(Object).IsAssignableFrom(t)) { Debug.LogError(file + ": no class " + script); return null; }
            Object o = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Activator.CreateInstance(t, true);
            JsonUtility.FromJsonOverwrite(json, o);
            o.name = Path.GetFileNameWithoutExtension(file);
            return o;
        }

        public static Object Load(string path) { return LoadFrom(Root, path, typeof(Object), s_cache); }
        public static Object Load(string path, Type systemTypeInstance) { return LoadFrom(Root, path, systemTypeInstance, s_cache); }
        public static T Load<T>(string path) where T : Object { return LoadFrom(Root, path, typeof(T), s_cache) as T; }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            List<Object> l = new List<Object>();
            string dir = Path.Combine(Root, (path ?? "").Replace('\\', '/'));
            // Only shipped text files are listed in this stub, unlike Unity, which returns every
            // asset of the type in the folder; any other type gives an empty array.
            if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
            {
                List<string> files = new List<string>(Directory.GetFiles(dir));
                files.Sort(StringComparer.Ordinal);
                foreach (string f in files)
                    if (Array.IndexOf(TextExtensions, Path.GetExtension(f).ToLowerInvariant()) >= 0)
                        l.Add(LoadFrom(Root, Path.Combine(path ?? "", Path.GetFileNameWithoutExtension(f)), typeof(TextAsset), s_cache));
            }
            return l.ToArray();
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            Object[] all = LoadAll(path, typeof(T));
            T[] r = new T[all.Length];
            for (int i = 0; i < all.Length; i++) r[i] = (T)all[i];
            return r;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            ResourceRequest r = new ResourceRequest();
            // The load runs at once and the request is completed before it is returned, unlike
            // Unity, where a ResourceRequest finishes in a later frame.
            r.m_asset = Load(path, type);
            r.Complete();
            return r;
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded in this stub and the operation is complete at once, unlike
            // Unity, which frees assets that are no longer referenced.
            AsyncOperation op = new AsyncOperation();
            op.Complete();
            return op;
        }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        internal Object m_asset;
        internal Object[] m_all;
        public Object asset { get { return m_asset; } }
        public Object[] allAssets { get { return m_all ?? (m_asset != null ? new[] { m_asset } : new Object[0]); } }
    }

    // A bundle loaded from memory: an asset is looked up by name in the working folder, else a placeholder.
    public class AssetBundle : Object
    {
        readonly Dictionary<string, Object> m_cache = new Dictionary<string, Object>();

        AssetBundle() { }

        public static AssetBundle LoadFromMemory(byte[] binary) { return LoadFromMemory(binary, 0u); }
        public static AssetBundle LoadFromMemory(byte[] binary, uint crc)
        {
            if (binary == null) return null;
            // The bytes and crc are ignored: any non-null array gives an empty bundle, unlike
            // Unity, which reads the bundle's contents from the bytes.
            return new AssetBundle();
        }

        public Object LoadAsset(string name, Type type)
        {
            // An asset is looked up by file name relative to the working folder, not inside the
            // bundle as in Unity.
            return Resources.LoadFrom("", Path.GetFileNameWithoutExtension(name ?? ""), type, m_cache);
        }
        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return LoadAssetAsync(name, typeof(T)); }
        public AssetBundleRequest LoadAssetAsync(string name, Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_asset = LoadAsset(name, type);
            r.Complete();
            return r;
        }
        /// <summary>
        /// Always an empty array in this stub, unlike Unity, which returns the bundle's assets of
        /// the type.
        /// </summary>
        public Object[] LoadAllAssets(Type type) { return new Object[0]; }
        public AssetBundleRequest LoadAllAssetsAsync<T>() where T : Object { return LoadAllAssetsAsync(typeof(T)); }
        public AssetBundleRequest LoadAllAssetsAsync(Type type)
        {
            AssetBundleRequest r = new AssetBundleRequest();
            r.m_all = LoadAllAssets(type);
            r.m_asset = r.m_all.Length > 0 ? r.m_all[0] : null;
            r.Complete();
            return r;
        }
    }
}
