// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public partial class AsyncOperation : YieldInstruction
    {
        internal bool m_Done;
        internal Action m_OnAllow;
        bool m_Allow = true;
        public bool isDone { get { return m_Done; } }
        public bool allowSceneActivation
        {
            get { return m_Allow; }
            set { bool was = m_Allow; m_Allow = value; if (value && !was) { Action a = m_OnAllow; m_OnAllow = null; a?.Invoke(); } }
        }
        internal void Complete() { m_Done = true; }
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

        internal static int BuildIndex(string name) { int i = s_BuildScenes.IndexOf(name); if (i < 0 && name != null) { s_BuildScenes.Add(name); i = s_BuildScenes.Count - 1; } return i; }
        public static Scene GetActiveScene() { return new Scene(s_ActiveName); }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            // The engine loads at the end of the frame; before any frame ran (or between frames) it loads now.
            var op = new AsyncOperation();
            s_Pending.Add(new KeyValuePair<AsyncOperation, Action>(op, () => DoLoad(sceneName, mode, op)));
            if (!EngineLoop.s_InFrame) ProcessPending();
        }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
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

        static void DoLoad(string sceneName, LoadSceneMode mode, AsyncOperation op)
        {
            LoadHistory.Add(sceneName);
            // Any name loads here, and an unknown one is added to the build list; Unity logs an
            // error and loads nothing for a scene that is not in the build settings.
            BuildIndex(sceneName);
            Debug.Log("SceneManager: load scene " + sceneName + (mode == LoadSceneMode.Additive ? " (additive)" : ""));
            if (mode == LoadSceneMode.Single)
            {
                EngineLoop.DestroySceneObjects();
                foreach (string s in s_Loaded.ToArray()) sceneUnloaded?.Invoke(new Scene(s));
                s_Loaded.Clear();
                Scene old = GetActiveScene();
                s_ActiveName = sceneName;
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
