// Plain stand-in for the Unity engine (not Unity itself): Input (host-driven mouse, keys, touches) and KeyCode.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 304, Mouse0 = 323, Mouse1, Mouse2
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

        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => frameKeys.Contains(key);
        public static bool GetKey(KeyCode key) => frameKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => false;
    }
}
