// Stand-in for UnityEngine's assets and their loading: Resources.Load (TextAssets from the Resources folder
// beside the program, prefabs and assets the host registers, blank placeholders named after the path for
// missing art), AssetBundle.LoadFromFile (a bundle file on disk; its scenes are the ones the host registered
// under the file's name), TextAsset, Texture, Sprite, AudioClip, Material, Shader.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this("") { }
        public TextAsset(string text) { data = System.Text.Encoding.UTF8.GetBytes(text ?? ""); }
        internal TextAsset(byte[] bytes) { data = bytes; }
        public string text => System.Text.Encoding.UTF8.GetString(data).TrimStart('\uFEFF');
        public byte[] bytes => data;
        public override string ToString() => text;
    }


    public class Texture : Object
    {
        public virtual int width { get; set; } = 1;
        public virtual int height { get; set; } = 1;
    }

    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
        /// <summary>
        /// Decodes nothing: non-empty data gives true and the texture keeps its size, unlike Unity,
        /// which decodes the image, resizes the texture and gives false on unreadable data.
        /// </summary>
        public bool LoadImage(byte[] data) => data != null && data.Length > 0;
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { texture = texture, rect = rect, name = texture?.name ?? "" };
    }

    public class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always gives a new Shader with that name, unlike Unity, which returns null for an
        /// unknown name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        readonly Dictionary<string, object> props = new Dictionary<string, object>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source) { shader = source.shader; name = source.name; foreach (var p in source.props) props[p.Key] = p.Value; }
        public Shader shader;
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }
        public void SetColor(string name, Color c) => props[name] = c;
        public Color GetColor(string name) => props.TryGetValue(name, out var v) && v is Color c ? c : Color.white;
        public void SetFloat(string name, float f) => props[name] = f;
        public float GetFloat(string name) => props.TryGetValue(name, out var v) && v is float f ? f : 0f;
        public void SetInt(string name, int i) => props[name] = (float)i;
        public void SetTexture(string name, Texture t) => props[name] = t;
        public Texture GetTexture(string name) => props.TryGetValue(name, out var v) ? v as Texture : null;
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();

        /// <summary>The host registers prefabs (built as assets) and other assets under their Resources path.</summary>
        public static void Register(string path, Func<Object> create) { registered[path] = create; cache.Remove(path); }
        public static void RegisterPrefab(string path, Func<GameObject> build) => Register(path, () => Engine.BuildAsset(build));
        internal static bool IsRegistered(string path) => registered.ContainsKey(path);

        static string FolderPath => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, null);
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            if (path == null) return null;
            if (cache.TryGetValue(path, out var hit) && hit && (type == null || type.IsInstanceOfType(hit))) return hit;
            Object result = null;
            // A path with no asset gives a TextAsset read from disk or a blank placeholder, unlike
            // Unity, which returns null; files on disk are never decoded as any other type.
            if (registered.TryGetValue(path, out var create))
            {
                result = create();
                if (type != null && !type.IsInstanceOfType(result)) result = Convert(result, type);
            }
            else if ((type == null || type == typeof(TextAsset) || type == typeof(Object)) && FindFile(path) is string file)
                result = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            else
                result = Placeholder(path, type ?? typeof(GameObject));
            // Untyped TextAsset loads skip the cache, so each call gives a new object, where Unity
            // returns the same asset.
            if (result != null && !(type == null && result is TextAsset)) cache[path] = result;
            return result;
        }

        static Object Convert(Object o, Type type)
            => type == typeof(Sprite) && o is Texture2D t ? Sprite.Create(t, new Rect(0, 0, t.width, t.height), Vector2.zero) : null;

        static string FindFile(string path)
        {
            string dir = Path.GetDirectoryName(Path.Combine(FolderPath, path));
            if (!Directory.Exists(dir)) return null;
            string stem = Path.GetFileName(path);
            return Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == stem);
        }

        // Missing art: a blank object of the asked type, named after the path.
        static Object Placeholder(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (type == typeof(GameObject) || type == typeof(Object)) return Engine.BuildAsset(() => new GameObject(name));
            if (type == typeof(Sprite)) return new Sprite { name = name, texture = new Texture2D(1, 1) { name = name } };
            if (type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(1, 1) { name = name };
            if (type == typeof(Material)) return new Material((Shader)null) { name = name };
            if (type == typeof(AudioClip)) return new AudioClip { name = name };
            if (type == typeof(TextAsset)) return null;
            if (typeof(Component).IsAssignableFrom(type)) return null;
            var o = (Object)Activator.CreateInstance(type, true);
            o.name = name;
            return o;
        }

        internal static void Reset() { cache.Clear(); }
    }

    public class AssetBundle : Object
    {
        internal static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        internal string fileName;

        /// <summary>A bundle file that exists loads; its contents are what the host registered under its file name.</summary>
        public static AssetBundle LoadFromFile(string path)
        {
            if (!File.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
            string file = Path.GetFileName(path);
            if (loaded.Any(b => b.fileName == file))
            {
                Debug.LogError("The AssetBundle '" + path + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var bundle = new AssetBundle { fileName = file, name = file };
            loaded.Add(bundle);
            return bundle;
        }

        /// <summary>
        /// Untyped loads ask for a GameObject, unlike Unity, which asks for any Object.
        /// </summary>
        public Object LoadAsset(string name) => LoadAsset(name, typeof(GameObject));
        public T LoadAsset<T>(string name) where T : Object => LoadAsset(name, typeof(T)) as T;
        /// <summary>
        /// A name the bundle lacks falls back to Resources, placeholders included, where Unity
        /// would return null.
        /// </summary>
        public Object LoadAsset(string name, Type type)
            => Resources.IsRegistered(fileName + "/" + name) ? Resources.Load(fileName + "/" + name, type) : Resources.Load(name, type);
        /// <summary>
        /// Ignores its argument: with true, Unity also destroys the assets loaded from the bundle;
        /// here they stay.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { loaded.Remove(this); destroyed = true; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation = true;
        internal void MarkDone() { progress = 1f; isDone = true; }
    }
}
