// Stand-in for UnityEngine.Input: keys, axes, mouse buttons and position are fed by the host one
// frame at a time. A key pressed for a frame is down that frame and up the next.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32, BackQuote = 96,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl,
        Mouse0 = 323, Mouse1, Mouse2,
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> up = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> queuedPress = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> queuedRelease = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> releaseAfterFrame = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; set; }

        /// <summary>The host presses a key for the next frame only.</summary>
        public static void Press(KeyCode key) { queuedPress.Add(key); releaseAfterFrame.Add(key); }
        /// <summary>The host holds a key down from the next frame until it releases it.</summary>
        public static void Hold(KeyCode key) => queuedPress.Add(key);
        public static void Release(KeyCode key) => queuedRelease.Add(key);
        /// <summary>The host sets an axis (mouse and wheel axes) for the next frame.</summary>
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;

        internal static void BeginFrame()
        {
            down.Clear();
            up.Clear();
            foreach (var k in queuedRelease) if (held.Remove(k)) up.Add(k);
            foreach (var k in queuedPress) if (held.Add(k)) down.Add(k);
            queuedPress.Clear();
            queuedRelease.Clear();
        }

        internal static void EndFrame()
        {
            foreach (var k in releaseAfterFrame) queuedRelease.Add(k);
            releaseAfterFrame.Clear();
            foreach (var axis in axes.Keys.Where(a => a.StartsWith("Mouse")).ToList()) axes[axis] = 0f;
        }

        internal static void ResetState()
        {
            held.Clear(); down.Clear(); up.Clear(); queuedPress.Clear(); queuedRelease.Clear(); releaseAfterFrame.Clear(); axes.Clear();
            mousePosition = Vector3.zero;
        }

        public static KeyCode KeyFromName(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "space": return KeyCode.Space;
                case "enter": case "return": return KeyCode.Return;
                case "escape": case "esc": return KeyCode.Escape;
                case "tab": return KeyCode.Tab;
                case "up": return KeyCode.UpArrow;
                case "down": return KeyCode.DownArrow;
                case "left": return KeyCode.LeftArrow;
                case "right": return KeyCode.RightArrow;
                case "left shift": case "shift": return KeyCode.LeftShift;
            }
            if (name.Length == 1 && char.IsDigit(name[0])) return KeyCode.Alpha0 + (name[0] - '0');
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        internal static KeyCode FirstKeyDown() => down.Count > 0 ? down.First() : KeyCode.None;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => GetKey(KeyFromName(name));
        public static bool GetKeyDown(string name) => GetKeyDown(KeyFromName(name));
        public static bool GetKeyUp(string name) => GetKeyUp(KeyFromName(name));
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axisName) => GetAxis(axisName);
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Horizontal and Vertical jump straight to -1, 0 or 1 from the held keys, and
                // opposite keys cancel to 0. Unity's GetAxis instead eases these axes by their
                // sensitivity and gravity, and only GetAxisRaw jumps.
                case "Horizontal": return Direction(KeyCode.D, KeyCode.RightArrow) - Direction(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Direction(KeyCode.W, KeyCode.UpArrow) - Direction(KeyCode.S, KeyCode.DownArrow);
            }
            // An axis name that was never set gives 0 in this stub, while Unity throws an
            // ArgumentException for an axis the Input Manager does not define.
            return axes.TryGetValue(axisName, out var v) ? v : 0f;
        }

        static float Direction(KeyCode a, KeyCode b) => held.Contains(a) || held.Contains(b) ? 1f : 0f;
    }
}
