// Stand-in for the engine's UnityEngine.Input: the host sets keys, the mouse and touches for a frame
// (Engine.Press, Engine.Mouse, Engine.Touches); the game reads them here.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        A = 97, B = 98, D = 100, E = 101, H = 104, J = 106, K = 107, M = 109, O = 111, P = 112, T = 116, W = 119,
        X = 120, Z = 122,
        DownArrow = 274, RightArrow = 275, LeftArrow = 276, Home = 278,
        Mouse0 = 323
    }

    /// <summary>
    /// Unity also has Stationary (2) and Canceled (4), which are left out here.
    /// </summary>
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Ended = 3
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        public static Vector3 mousePosition { get; internal set; }
        public static int touchCount { get { return touches.Count; } }

        /// <summary>
        /// EndFrame clears held, so this is true for one frame only; in Unity it stays true for
        /// every frame the key is down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
        public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
        public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }
        public static Touch GetTouch(int index) { return touches[index]; }

        /// <summary>A key pressed this frame is held for it and released at the next.</summary>
        internal static void EndFrame()
        {
            up.Clear();
            up.UnionWith(held);
            held.Clear();
            down.Clear();
            touches.Clear();
        }

        internal static void Reset()
        {
            down.Clear();
            held.Clear();
            up.Clear();
            touches.Clear();
            mousePosition = Vector3.zero;
        }
    }
}
