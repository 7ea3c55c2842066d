// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public partial class AndroidJavaProxy
    {
        public readonly string javaInterface;
        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }
    }

    // Reads files (plain paths or file:// URLs) at once; there is no network headless, so other URLs fail with an error.
    public partial class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] m_Bytes;
        public WWW(string url) { this.url = url; Load(); }
        public string url { get; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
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
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }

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
}

namespace UnityEngine.Playables
{
    // src imports this namespace and takes nothing from it: one of its types, empty, makes the `using` resolve.
    public class PlayableDirector { }
}

namespace UnityEngine.Assertions
{
    // src imports this namespace and takes nothing from it: one of its types, empty, makes the `using` resolve.
    public static class Assert { }
}
