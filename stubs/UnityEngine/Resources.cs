// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public partial class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        string m_Text;
        public TextAsset() : this("") { }
        public TextAsset(string text) { m_Text = text ?? ""; m_Bytes = Encoding.UTF8.GetBytes(m_Text); }
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        public string text
        {
            get
            {
                if (m_Text == null)
                {
                    int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                    m_Text = Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
                }
                return m_Text;
            }
        }
        public override string ToString() { return text; }
    }

    // Text assets come from files under <program folder>/Resources/<path>(.json|.txt|.bytes|...);
    // art (sprites, textures, materials, sounds, animator controllers, clips, fonts, meshes) is a blank placeholder named
    // after the path; prefabs (GameObject, components) are not there: null.
    public static partial class Resources
    {
        static readonly string[] s_TextExtensions = { ".json", ".txt", ".bytes", ".csv", ".xml", ".html", ".htm", ".yaml", ".fnt", "" };
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        // Every path asked for, in order (for tests).
        public static readonly List<string> LoadHistory = new List<string>();

        public static string RootFolder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        // The engine's lookup ignores case; so does this one.
        static string FindFile(string path)
        {
            string dir = RootFolder;
            string[] parts = path.Split('/');
            for (int i = 0; i < parts.Length - 1; i++)
            {
                if (!Directory.Exists(dir)) return null;
                string next = Path.Combine(dir, parts[i]);
                if (!Directory.Exists(next)) next = Directory.GetDirectories(dir).FirstOrDefault(d => string.Equals(Path.GetFileName(d), parts[i], StringComparison.OrdinalIgnoreCase));
                if (next == null) return null;
                dir = next;
            }
            if (!Directory.Exists(dir)) return null;
            string leaf = parts[parts.Length - 1];
            foreach (string ext in s_TextExtensions)
            {
                string f = Path.Combine(dir, leaf + ext);
                if (File.Exists(f)) return f;
            }
            foreach (string ext in s_TextExtensions)
            {
                string f = Directory.GetFiles(dir).FirstOrDefault(x => string.Equals(Path.GetFileName(x), leaf + ext, StringComparison.OrdinalIgnoreCase));
                if (f != null) return f;
            }
            return null;
        }

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            LoadHistory.Add(path);
            Type type = systemTypeInstance ?? typeof(Object);
            string key = type.FullName + "|" + path;
            if (s_Cache.TryGetValue(key, out Object cached) && cached) return cached;
            Object asset = Create(path, type);
            if (asset != null) { asset.name = Path.GetFileName(path); s_Cache[key] = asset; }
            return asset;
        }

        static Object Create(string path, Type type)
        {
            string file = FindFile(path);
            if (type == typeof(TextAsset) || (type == typeof(Object) && file != null))
                return file == null ? null : new TextAsset(File.ReadAllBytes(file));
            if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type) || type == typeof(Object)) return null;
            if (type == typeof(Sprite)) return Sprite.Create(Texture2D.Placeholder(Path.GetFileName(path)), new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
            if (type == typeof(Texture) || type == typeof(Texture2D)) return Texture2D.Placeholder(Path.GetFileName(path));
            if (type == typeof(Material)) return new Material(Shader.Find("Standard"));
            if (type == typeof(RuntimeAnimatorController)) return new RuntimeAnimatorController();
            if (type.IsAbstract) return null;
            try { return (Object)Activator.CreateInstance(type, true); }
            catch (MissingMethodException) { return null; }
        }

        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in s_Cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).ToArray()) s_Cache.Remove(kv.Key);
        }
        /// <summary>
        /// The returned operation is already done and no asset is unloaded; Unity frees assets that
        /// nothing references any more, and its operation finishes later.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        internal static void ClearCache() { s_Cache.Clear(); LoadHistory.Clear(); }
    }

    public partial class Shader : Object
    {
        /// <summary>
        /// Any name gives a new shader here, never null; Unity returns null when no shader of that
        /// name is found.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public partial class Material : Object
    {
        internal Dictionary<string, object> m_Props = new Dictionary<string, object>();
        HashSet<string> m_Keywords = new HashSet<string>();
        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader; name = source.name; renderQueue = source.renderQueue;
            m_Props = new Dictionary<string, object>(source.m_Props); m_Keywords = new HashSet<string>(source.m_Keywords);
        }
        internal override Object CloneAsset() { return new Material(this); }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        T Get<T>(string n, T def) { return m_Props.TryGetValue(n, out object v) && v is T t ? t : def; }
        public void SetColor(string n, Color v) { m_Props[n] = v; }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public void SetFloat(string n, float v) { m_Props[n] = v; }
        public float GetFloat(string n) { return Get(n, 0f); }
        public void SetTexture(string n, Texture v) { m_Props[n] = v; }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4))
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
        }
    }
    public enum SpriteMeshType { FullRect, Tight }

    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles { get; set; } = new int[0];
        public int subMeshCount { get; set; } = 1;
        public Bounds bounds { get; set; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
    }
}
