// Stand-in for the Unity engine (UnityEngine.Resources): the prefabs a build holds under Resources.
// Headless there are none; the host (a test) gives the object that stands for the prefab at a path.
namespace UnityEngine
{
    public static partial class Resources
    {
        /// <summary>From now on Load&lt;GameObject&gt;(path) returns prefab, until the object is destroyed.</summary>
        public static void AddPrefab(string path, GameObject prefab)
        {
            s_Cache[typeof(GameObject).FullName + "|" + path.Replace('\\', '/').Trim('/')] = prefab;
        }
    }
}
