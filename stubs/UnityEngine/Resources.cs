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
        public byte[] bytes { get { return m_Bytes; } }
        public long dataSize { get { return m_Bytes.Length; } }
        public override string ToString() { return text; }
    }

    public partial class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        public Object asset { get { return m_Asset; } }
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

        public static Object Load(string path) { return Load(path, typeof(Object)); }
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

        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string dir = Path.Combine(RootFolder, path ?? "");
            if (systemTypeInstance != typeof(TextAsset) && systemTypeInstance != typeof(Object)) return new Object[0];
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Path.GetRelativePath(RootFolder, f).Replace('\\', '/'))
                .Select(f => Load(f.Substring(0, f.Length - Path.GetExtension(f).Length), typeof(TextAsset)))
                .Where(a => a != null).ToArray();
        }
        public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var r = new ResourceRequest { m_Asset = Load(path, type) };
            r.Complete();
            return r;
        }
        public static void UnloadAsset(Object assetToUnload)
        {
            foreach (var kv in s_Cache.Where(kv => ReferenceEquals(kv.Value, assetToUnload)).ToArray()) s_Cache.Remove(kv.Key);
        }
        public static AsyncOperation UnloadUnusedAssets() { var op = new AsyncOperation(); op.Complete(); return op; }
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return Object.EnumerateObjects(typeof(T), true).Cast<T>().ToArray(); }
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.EnumerateObjects(type, true).ToArray(); }
        public static T GetBuiltinResource<T>(string path) where T : Object { return Load<T>(path); }
        internal static void ClearCache() { s_Cache.Clear(); LoadHistory.Clear(); }
    }

    public partial class Shader : Object
    {
        static readonly Dictionary<string, int> s_Ids = new Dictionary<string, int>();
        public static Shader Find(string name) { return new Shader { name = name }; }
        public static int PropertyToID(string name) { lock (s_Ids) { if (!s_Ids.TryGetValue(name, out int id)) { id = s_Ids.Count + 1; s_Ids[name] = id; } return id; } }
        internal static string NameOf(int id) { lock (s_Ids) { foreach (var kv in s_Ids) if (kv.Value == id) return kv.Key; } return "#" + id; }
        public static void SetGlobalFloat(string name, float value) { }
        public static void SetGlobalColor(string name, Color value) { }
        public static void SetGlobalTexture(string name, Texture value) { }
        public int renderQueue { get; set; } = 2000;
        public bool isSupported { get { return true; } }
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
        public Material(string contents) { shader = Shader.Find("Standard"); }
        internal override Object CloneAsset() { return new Material(this); }

        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public int passCount { get { return 1; } }
        public bool enableInstancing { get; set; }
        public string[] shaderKeywords { get { return m_Keywords.ToArray(); } set { m_Keywords = new HashSet<string>(value ?? new string[0]); } }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        T Get<T>(string n, T def) { return m_Props.TryGetValue(n, out object v) && v is T t ? t : def; }
        public bool HasProperty(string n) { return m_Props.ContainsKey(n) || n == "_Color" || n == "_MainTex"; }
        public bool HasProperty(int id) { return HasProperty(Shader.NameOf(id)); }
        public void SetColor(string n, Color v) { m_Props[n] = v; }
        public void SetColor(int id, Color v) { SetColor(Shader.NameOf(id), v); }
        public Color GetColor(string n) { return Get(n, Color.white); }
        public Color GetColor(int id) { return GetColor(Shader.NameOf(id)); }
        public void SetFloat(string n, float v) { m_Props[n] = v; }
        public void SetFloat(int id, float v) { SetFloat(Shader.NameOf(id), v); }
        public float GetFloat(string n) { return Get(n, 0f); }
        public float GetFloat(int id) { return GetFloat(Shader.NameOf(id)); }
        public void SetInt(string n, int v) { m_Props[n] = (float)v; }
        public void SetInt(int id, int v) { SetInt(Shader.NameOf(id), v); }
        public int GetInt(string n) { return (int)GetFloat(n); }
        public void SetVector(string n, Vector4 v) { m_Props[n] = v; }
        public void SetVector(int id, Vector4 v) { SetVector(Shader.NameOf(id), v); }
        public Vector4 GetVector(string n) { return Get(n, Vector4.zero); }
        public Vector4 GetVector(int id) { return GetVector(Shader.NameOf(id)); }
        public void SetTexture(string n, Texture v) { m_Props[n] = v; }
        public void SetTexture(int id, Texture v) { SetTexture(Shader.NameOf(id), v); }
        public Texture GetTexture(string n) { return Get<Texture>(n, null); }
        public Texture GetTexture(int id) { return GetTexture(Shader.NameOf(id)); }
        public void SetTextureOffset(string n, Vector2 v) { m_Props[n + "_ST_offset"] = v; }
        public Vector2 GetTextureOffset(string n) { return Get(n + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string n, Vector2 v) { m_Props[n + "_ST_scale"] = v; }
        public Vector2 GetTextureScale(string n) { return Get(n + "_ST_scale", Vector2.one); }
        public void SetFloatArray(string n, float[] v) { m_Props[n] = v; }
        public void SetColorArray(string n, Color[] v) { m_Props[n] = v; }
        public void SetMatrix(string n, Matrix4x4 v) { m_Props[n] = v; }
        public void EnableKeyword(string k) { m_Keywords.Add(k); }
        public void DisableKeyword(string k) { m_Keywords.Remove(k); }
        public bool IsKeywordEnabled(string k) { return m_Keywords.Contains(k); }
        public void CopyPropertiesFromMaterial(Material m) { m_Props = new Dictionary<string, object>(m.m_Props); }
        public void Lerp(Material start, Material end, float t) { color = Color.Lerp(start.color, end.color, t); }
        public bool SetPass(int pass) { return true; }
    }

    public partial class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Rect textureRect { get { return rect; } }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; } = 100f;
        public Vector4 border { get; private set; }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0)); } }
        public Texture2D associatedAlphaSplitTexture { get { return null; } }
        public bool packed { get { return false; } }
        public Vector2[] uv { get { return new[] { new Vector2(0, 1), new Vector2(1, 1), new Vector2(1, 0), new Vector2(0, 0) }; } }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default(Vector4))
        {
            return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, border = border, name = texture != null ? texture.name : "" };
        }
    }
    public enum SpriteMeshType { FullRect, Tight }

    public partial class Font : Object
    {
        public Font() { }
        public Font(string name) { this.name = name; }
        public Material material { get; set; }
        public int fontSize { get { return 14; } }
        public bool dynamic { get { return true; } }
        public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname); }
    }

    public partial class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Color[] colors { get; set; } = new Color[0];
        public int[] triangles { get; set; } = new int[0];
        public int vertexCount { get { return vertices.Length; } }
        public int subMeshCount { get; set; } = 1;
        public int blendShapeCount { get { return 0; } }
        public Bounds bounds { get; set; }
        public bool isReadable { get { return true; } }
        public string GetBlendShapeName(int index) { return ""; }
        public int GetBlendShapeIndex(string blendShapeName) { return -1; }
        public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            var b = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) b.Encapsulate(v);
            bounds = b;
        }
        public void RecalculateNormals() { }
        public void MarkDynamic() { }
        public void SetVertices(List<Vector3> v) { vertices = v.ToArray(); }
        public void SetTriangles(int[] t, int submesh) { triangles = t; }
        public void SetUVs(int channel, List<Vector2> u) { uv = u.ToArray(); }
    }
}
