// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public enum TouchScreenKeyboardType { Default = 0, ASCIICapable = 1, NumbersAndPunctuation = 2, URL = 3, NumberPad = 4, PhonePad = 5, NamePhonePad = 6, EmailAddress = 7, Social = 9, Search = 10 }

    public partial class TouchScreenKeyboard
    {
        public enum Status { Visible, Done, Canceled, LostFocus }
        public static bool isSupported { get { return false; } }
        public static bool visible { get; private set; }
        public static bool hideInput { get; set; }
        public static Rect area { get { return new Rect(0, 0, 0, 0); } }
        public string text { get; set; }
        public bool active { get; set; }
        public Status status { get; set; } = Status.Visible;
        public bool done { get { return status == Status.Done; } }
        public bool wasCanceled { get { return status == Status.Canceled; } }
        public int characterLimit { get; set; }
        public TouchScreenKeyboardType type { get; private set; }
        public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "", int characterLimit = 0)
        {
            visible = true;
            return new TouchScreenKeyboard { text = text, type = keyboardType, active = true, characterLimit = characterLimit };
        }
    }

    public static partial class Handheld
    {
        // Number of Vibrate() calls (for tests).
        public static int VibrateCount { get; private set; }
        public static void Vibrate() { VibrateCount++; }
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static bool PlayFullScreenMovie(string path) { return false; }
    }

    public static partial class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
    }
    public enum CursorLockMode { None, Locked, Confined }

    public static partial class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    // No Java VM headless: objects are created and record the calls made to them; calls return defaults.
    public partial class AndroidJavaObject : IDisposable
    {
        // Every call made on any Java object: "class.method" (for tests).
        public static readonly List<string> Calls = new List<string>();
        public string className { get; }
        public AndroidJavaObject(string className, params object[] args) { this.className = className; }
        public void Call(string methodName, params object[] args) { Calls.Add(className + "." + methodName); }
        public T Call<T>(string methodName, params object[] args) { Calls.Add(className + "." + methodName); return default(T); }
        public void CallStatic(string methodName, params object[] args) { Calls.Add(className + "." + methodName); }
        public T CallStatic<T>(string methodName, params object[] args) { Calls.Add(className + "." + methodName); return default(T); }
        public T Get<T>(string fieldName) { return default(T); }
        public void Set<T>(string fieldName, T val) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
        public void SetStatic<T>(string fieldName, T val) { }
        public IntPtr GetRawObject() { return IntPtr.Zero; }
        public IntPtr GetRawClass() { return IntPtr.Zero; }
        public void Dispose() { }
    }
    public partial class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }
    public partial class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            EngineLoop.CallMethod(this, methodName, args != null && args.Length > 0 ? args[0] : null, out _);
            return null;
        }
        public virtual bool equals(AndroidJavaObject obj) { return false; }
        public virtual int hashCode() { return GetHashCode(); }
        public virtual string toString() { return javaInterface; }
    }
    public static partial class AndroidJNI { public static int AttachCurrentThread() { return 0; } public static int DetachCurrentThread() { return 0; } }

    // Reads files (plain paths or file:// URLs) at once; there is no network headless, so other URLs fail with an error.
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] m_Bytes;
        public WWW(string url) { this.url = url; Load(); }
        public WWW(string url, WWWForm form) : this(url) { }
        public WWW(string url, byte[] postData) : this(url) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers) : this(url) { }
        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1f; } }
        public float uploadProgress { get { return 1f; } }
        public int bytesDownloaded { get { return m_Bytes == null ? 0 : m_Bytes.Length; } }
        public Dictionary<string, string> responseHeaders { get; } = new Dictionary<string, string>();
        public byte[] bytes { get { return m_Bytes ?? new byte[0]; } }
        public string text
        {
            get
            {
                if (m_Bytes == null) return "";
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }
        public Texture2D texture { get { var t = new Texture2D(2, 2); if (m_Bytes != null) t.LoadImage(m_Bytes); return t; } }
        public Texture2D textureNonReadable { get { return texture; } }
        public AudioClip GetAudioClip() { return new AudioClip { name = Path.GetFileNameWithoutExtension(url) }; }
        public AudioClip GetAudioClip(bool threeD) { return GetAudioClip(); }
        public AssetBundle assetBundle { get { return null; } }
        public void LoadImageIntoTexture(Texture2D tex) { if (m_Bytes != null) tex.LoadImage(m_Bytes); }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s ?? ""); }
        public static string UnEscapeURL(string s) { return Uri.UnescapeDataString(s ?? ""); }

        void Load()
        {
            string path = url ?? "";
            if (path.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                path = path.Substring(7);
                if (path.StartsWith("/") && path.Length > 2 && path[2] == ':') path = path.Substring(1);
                path = Uri.UnescapeDataString(path);
            }
            else if (path.Contains("://")) { error = "Cannot resolve destination host (no network)"; return; }
            try
            {
                if (File.Exists(path)) m_Bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
            }
            catch (Exception e) { error = e.Message; }
        }
    }
    public partial class WWWForm
    {
        readonly Dictionary<string, string> m_Fields = new Dictionary<string, string>();
        public void AddField(string fieldName, string value) { m_Fields[fieldName] = value; }
        public void AddField(string fieldName, int i) { m_Fields[fieldName] = i.ToString(); }
        public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null) { }
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string>();
        public byte[] data { get { return Encoding.UTF8.GetBytes(string.Join("&", m_Fields)); } }
    }
    public partial class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object { return null; }
        public void Unload(bool unloadAllLoadedObjects) { }
        public static AssetBundle LoadFromFile(string path) { return null; }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold = 0, Loop = 1, None = 2 }
    public partial class PlayableAsset : ScriptableObject { public virtual double duration { get { return 0; } } }

    // Plays nothing; holds its asset and the play state, which ends after the asset's duration unless looping.
    public partial class PlayableDirector : Behaviour, IEngineTick
    {
        public PlayableAsset playableAsset { get; set; }
        public DirectorWrapMode extrapolationMode { get; set; }
        public bool playOnAwake { get; set; } = true;
        public double time { get; set; }
        public double initialTime { get; set; }
        public double duration { get { return playableAsset != null ? playableAsset.duration : 0; } }
        public PlayState state { get; private set; }
        public event Action<PlayableDirector> played, paused, stopped;
        void Awake() { if (playOnAwake && playableAsset != null) Play(); }
        public void Play() { state = PlayState.Playing; played?.Invoke(this); }
        public void Play(PlayableAsset asset) { playableAsset = asset; time = initialTime; Play(); }
        public void Pause() { state = PlayState.Paused; paused?.Invoke(this); }
        public void Resume() { state = PlayState.Playing; }
        public void Stop() { state = PlayState.Paused; time = initialTime; stopped?.Invoke(this); }
        public void Evaluate() { }
        public void RebuildGraph() { }
        public void SetGenericBinding(Object key, Object value) { }
        void IEngineTick.Tick(float dt, float udt)
        {
            if (state != PlayState.Playing) return;
            time += dt;
            if (time >= duration)
            {
                if (extrapolationMode == DirectorWrapMode.Loop && duration > 0) time %= duration;
                else if (extrapolationMode == DirectorWrapMode.None) Stop();
            }
        }
    }
}

namespace UnityEngine.Assertions
{
    public class AssertionException : Exception { public AssertionException(string message, string userMessage) : base(message + (userMessage == null ? "" : " " + userMessage)) { } }

    // Failed assertions are logged as the engine does (raiseExceptions off).
    public static class Assert
    {
        public static bool raiseExceptions = false;
        static void Fail(string message, string user)
        {
            if (raiseExceptions) throw new AssertionException(message, user);
            Debug.LogAssertion("Assertion failed. " + message + (user == null ? "" : " " + user));
        }
        public static void IsTrue(bool condition, string message = null) { if (!condition) Fail("Value was False", message); }
        public static void IsFalse(bool condition, string message = null) { if (condition) Fail("Value was True", message); }
        public static void IsNull(object value, string message = null) { if (!(value == null || (value is Object o && !o))) Fail("Value was not Null", message); }
        public static void IsNotNull(object value, string message = null) { if (value == null || (value is Object o && !o)) Fail("Value was Null", message); }
        public static void AreEqual<T>(T expected, T actual, string message = null) { if (!EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are not equal. Expected: " + expected + " == " + actual, message); }
        public static void AreNotEqual<T>(T expected, T actual, string message = null) { if (EqualityComparer<T>.Default.Equals(expected, actual)) Fail("Values are equal. " + expected, message); }
        public static void AreApproximatelyEqual(float expected, float actual, float tolerance = 1E-05f, string message = null) { if (Math.Abs(expected - actual) > tolerance) Fail("Values are not close. " + expected + " vs " + actual, message); }
    }
}
