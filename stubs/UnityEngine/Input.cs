// Stand-in for UnityEngine.Input, Touch, TouchPhase and KeyCode: keys and touches pressed by the host through
// Player.PressKey / Player.Touch, down for one frame. A touch also counts as a key press (anyKeyDown).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, Mouse0 = 323 }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly List<Touch> touches = new List<Touch>();

        public static bool anyKeyDown { get { return down.Count > 0 || touches.Count > 0; } }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }

        internal static void BeginFrame(IEnumerable<KeyCode> keys, List<Touch> newTouches)
        {
            down.UnionWith(keys);
            touches.AddRange(newTouches);
        }

        internal static void EndFrame()
        {
            down.Clear();
            touches.Clear();
        }
    }
}
