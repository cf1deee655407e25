// Plain stand-in for the Unity engine (not Unity itself): Input (host-driven mouse, keys, touches) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    }

    public static class Input
    {
        static bool held, prevHeld, down, up;
        static HashSet<KeyCode> pending = new HashSet<KeyCode>(), frameKeys = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static int touchCount { get; set; }
        public static bool multiTouchEnabled { get; set; } = true;

        // host setters
        public static void SetMouseButton(bool isHeld) => held = isHeld;
        public static void PressKey(KeyCode key) => pending.Add(key);

        internal static void BeginFrame()
        {
            down = held && !prevHeld;
            up = !held && prevHeld;
            prevHeld = held;
            frameKeys = pending;
            pending = new HashSet<KeyCode>();
        }
        internal static void Clear()
        {
            held = prevHeld = down = up = false;
            pending.Clear(); frameKeys.Clear();
            mousePosition = Vector3.zero; touchCount = 0; multiTouchEnabled = true;
        }

        /// <summary>
        /// Only button 0 is tracked here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);
    }
}
