// Stand-in for the Unity engine (UnityEngine...): headless, for running the game's scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Touch
    {
        public int fingerId { get; set; }
    }

    public enum KeyCode
    {
        None = 0, Space = 32,
        A = 97, C = 99, Mouse0 = 323
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        /// <summary>
        /// Always the identity rotation here, unlike the engine, which gives the device's
        /// orientation while the gyroscope is enabled.
        /// </summary>
        public Quaternion attitude { get { return Quaternion.identity; } }
        public float updateInterval { get; set; } = 0.0167f;
    }

    // No player at the device: nothing is touched or pressed.
    public static partial class Input
    {
        static readonly List<Touch> s_Touches = new List<Touch>();
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> s_Down = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> s_Up = new Dictionary<KeyCode, int>();
        static Gyroscope s_Gyro = new Gyroscope();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; set; }
        public static Gyroscope gyro { get { return s_Gyro; } }
        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= s_Touches.Count) throw new ArgumentException("Index out of bounds.");
            return s_Touches[index];
        }

        static bool IsThisFrame(int f) { return f == Time.frameCount; }

        public static bool GetKeyDown(KeyCode key) { return s_Down.TryGetValue(key, out int f) && IsThisFrame(f); }
        public static bool GetKeyUp(KeyCode key) { return s_Up.TryGetValue(key, out int f) && IsThisFrame(f); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

        internal static void ResetInput()
        {
            s_Touches.Clear(); s_Held.Clear(); s_Down.Clear(); s_Up.Clear(); mousePosition = Vector3.zero; s_Gyro = new Gyroscope(); multiTouchEnabled = true;
        }
    }
}
