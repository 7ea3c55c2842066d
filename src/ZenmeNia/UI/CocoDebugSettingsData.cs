using UnityEngine;

namespace ZenmeNia
{
    /// <summary>
    /// The debug switches: debug store mode, god mode, skipping the rewarded-video popup. All are off;
    /// only a debug build's own setting code may turn them on.
    /// </summary>
    public class CocoDebugSettingsData
    {
        private static CocoDebugSettingsData s_Instance;

        public static CocoDebugSettingsData Instance
        {
            get
            {
                if (s_Instance == null) s_Instance = new CocoDebugSettingsData();
                return s_Instance;
            }
        }

        public bool IsDebugStoreMode { get; set; }

        public bool IsGodModeEnabled { get; set; }

        public bool IsSkipRVPopupEnabled { get; set; }
    }
}

namespace CocoDebug
{
}

namespace Game
{
    /// <summary>The game's debug log.</summary>
    public static class CCDebug
    {
        public static void Log(object message)
        {
            Debug.Log(message);
        }
    }
}
