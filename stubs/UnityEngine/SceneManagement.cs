// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal float m_Progress;
        internal Action m_OnAllow;
        bool m_Allow = true;
        public bool isDone { get { return m_Done; } }
        public float progress { get { return m_Done ? 1f : m_Progress; } }
        public int priority { get; set; }
        public bool allowSceneActivation
        {
            get { return m_Allow; }
            set { bool was = m_Allow; m_Allow = value; if (value && !was) { Action a = m_OnAllow; m_OnAllow = null; a?.Invoke(); } }
        }
        public event Action<AsyncOperation> completed
        {
            add { if (m_Done) value(this); else m_Completed += value; }
            remove { m_Completed -= value; }
        }
        Action<AsyncOperation> m_Completed;
        internal void Complete() { if (m_Done) return; m_Done = true; m_Progress = 1f; m_Completed?.Invoke(this); }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        readonly string m_Name;
        internal Scene(string name) { m_Name = name; }
        public string name { get { return m_Name; } }
        public string path { get { return "Assets/Scenes/" + m_Name + ".unity"; } }
        public bool isLoaded { get { return m_Name != null; } }
        public bool IsValid() { return m_Name != null; }
        public int buildIndex { get { return SceneManager.BuildIndex(m_Name); } }
        public int rootCount { get { return GetRootGameObjects().Length; } }
        public GameObject[] GetRootGameObjects() { string n = m_Name; return GameObject.Roots().Where(g => g.scene.name == n).ToArray(); }
        public static bool operator ==(Scene a, Scene b) { return a.m_Name == b.m_Name; }
        public static bool operator !=(Scene a, Scene b) { return a.m_Name != b.m_Name; }
        public override bool Equals(object o) { return o is Scene s && s == this; }
        public override int GetHashCode() { return m_Name == null ? 0 : m_Name.GetHashCode(); }
    }

    // A scene holds nothing until the host creates its objects; loading one destroys the objects not kept by DontDestroyOnLoad.
    public static partial class SceneManager
    {
        internal static string s_ActiveName = "Main";
        static readonly List<string> s_Loaded = new List<string> { "Main" };
        static readonly List<string> s_BuildScenes = new List<string>();
        static readonly List<KeyValuePair<AsyncOperation, Action>> s_Pending = new List<KeyValuePair<AsyncOperation, Action>>();
        public static event Action<Scene, LoadSceneMode> sceneLoaded;
        public static event Action<Scene> sceneUnloaded;
        public static event Action<Scene, Scene> activeSceneChanged;
        // Every scene load asked for, in order (for tests).
        public static readonly List<string> LoadHistory = new List<string>();

        public static int sceneCount { get { return s_Loaded.Count; } }
        public static int sceneCountInBuildSettings { get { return s_BuildScenes.Count; } }
        internal static int BuildIndex(string name) { int i = s_BuildScenes.IndexOf(name); if (i < 0 && name != null) { s_BuildScenes.Add(name); i = s_BuildScenes.Count - 1; } return i; }
        public static Scene GetActiveScene() { return new Scene(s_ActiveName); }
        public static Scene GetSceneAt(int index) { return new Scene(s_Loaded[index]); }
        public static Scene GetSceneByName(string name) { return s_Loaded.Contains(name) ? new Scene(name) : default(Scene); }
        public static bool SetActiveScene(Scene scene) { if (!scene.IsValid()) return false; Scene old = GetActiveScene(); s_ActiveName = scene.name; activeSceneChanged?.Invoke(old, scene); return true; }

        static string NameOf(int index) { while (s_BuildScenes.Count <= index) s_BuildScenes.Add("Scene" + s_BuildScenes.Count); return s_BuildScenes[index]; }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { LoadScene(NameOf(sceneBuildIndex), mode); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The engine loads at the end of the frame; before any frame ran (or between frames) it loads now.
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => DoLoad(sceneName, mode, op)));
            if (!EngineLoop.s_InFrame) ProcessPending();
        }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(NameOf(sceneBuildIndex), LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return LoadSceneAsync(NameOf(sceneBuildIndex), mode); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation { m_Progress = 0.9f };
            int frame = Time.frameCount;
            Action load = null;
            load = () =>
            {
                if (Time.frameCount == frame) { s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, load)); return; }
                if (!op.allowSceneActivation) { op.m_OnAllow = () => s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => DoLoad(sceneName, mode, op))); return; }
                DoLoad(sceneName, mode, op);
            };
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, load));
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            foreach (GameObject g in GameObject.Roots()) if (g.m_Scene == sceneName && !g.m_DontDestroy) g.DestroyNow();
            if (s_Loaded.Remove(sceneName)) sceneUnloaded?.Invoke(new Scene(sceneName));
            op.Complete();
            return op;
        }
        public static AsyncOperation UnloadSceneAsync(Scene scene) { return UnloadSceneAsync(scene.name); }

        static void DoLoad(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            LoadHistory.Add(sceneName);
            BuildIndex(sceneName);
            Debug.Log("SceneManager: load scene " + sceneName + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.DestroySceneObjects();
                foreach (string s in s_Loaded.ToArray()) sceneUnloaded?.Invoke(new Scene(s));
                s_Loaded.Clear();
                Scene old = GetActiveScene();
                s_ActiveName = sceneName;
                Time.s_LevelLoadTime = Time.time;
                activeSceneChanged?.Invoke(old, new Scene(sceneName));
            }
            if (!s_Loaded.Contains(sceneName)) s_Loaded.Add(sceneName);
            op.Complete();
            sceneLoaded?.Invoke(new Scene(sceneName), mode);
        }

        internal static void ProcessPending()
        {
            var batch = s_Pending.ToArray();
            s_Pending.Clear();
            foreach (var kv in batch) EngineLoop.Guard(kv.Value);
        }

        internal static void ResetScenes()
        {
            s_ActiveName = "Main"; s_Loaded.Clear(); s_Loaded.Add("Main"); s_Pending.Clear(); LoadHistory.Clear();
            sceneLoaded = null; sceneUnloaded = null; activeSceneChanged = null;
        }
    }
}
