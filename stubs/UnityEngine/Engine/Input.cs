// Stand-in for the Unity engine (host): keys that the host pressed with Input.PressKey.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static HashSet<KeyCode> s_Pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return Vector3.zero; } }

        public static bool GetKey(KeyCode key) { return s_Down.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

        /// <summary>Stand-in member: the key counts as down (GetKeyDown/GetKey) during the next frame only.</summary>
        public static void PressKey(KeyCode key) { s_Pressed.Add(key); }

        internal static void BeginFrame()
        {
            s_Down = s_Pressed;
            s_Pressed = new HashSet<KeyCode>();
        }

        internal static void EndFrame() { s_Down.Clear(); }

        internal static void Reset()
        {
            s_Pressed.Clear();
            s_Down.Clear();
        }
    }
}
