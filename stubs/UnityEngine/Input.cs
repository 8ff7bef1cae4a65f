// Stand-in for the Unity engine: Input (fed by the player) and KeyCode. Only the members the scripts call.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly object s_Lock = new object();
        private static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_Up = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_ReleaseAtEndFrame = new HashSet<KeyCode>();
        private static readonly bool[] s_Button = new bool[7];
        private static readonly bool[] s_ButtonDown = new bool[7];
        private static readonly bool[] s_ButtonUp = new bool[7];
        private static Vector3 s_MousePosition;
        private static Vector3 s_LastFrameMousePosition;
        private static float s_Scroll;

        // Unity's default sensitivity of the "Mouse X" / "Mouse Y" axes.
        private const float MouseSensitivity = 0.1f;

        // Player feed: the keys are down (and held) for the next frame, then released at its end.
        public static void PressKeys(params KeyCode[] keys)
        {
            lock (s_Lock)
            {
                foreach (KeyCode k in keys)
                {
                    if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6)
                    {
                        int b = k - KeyCode.Mouse0;
                        s_Button[b] = true;
                        s_ButtonDown[b] = true;
                    }
                    if (s_Held.Add(k))
                    {
                        s_Down.Add(k);
                    }
                    s_ReleaseAtEndFrame.Add(k);
                }
            }
        }

        // Player feed: the mouse position in screen pixels (origin bottom-left).
        public static void SetMouse(Vector3 position)
        {
            lock (s_Lock)
            {
                s_MousePosition = position;
            }
        }

        // Player feed: a mouse button goes down or up (0 left, 1 right, 2 middle).
        public static void SetMouseButton(int button, bool down)
        {
            lock (s_Lock)
            {
                if (down && !s_Button[button])
                {
                    s_Button[button] = true;
                    s_ButtonDown[button] = true;
                    s_Held.Add(KeyCode.Mouse0 + button);
                    s_Down.Add(KeyCode.Mouse0 + button);
                }
                else if (!down && s_Button[button])
                {
                    s_Button[button] = false;
                    s_ButtonUp[button] = true;
                    s_Held.Remove(KeyCode.Mouse0 + button);
                    s_Up.Add(KeyCode.Mouse0 + button);
                }
            }
        }

        // Player feed: the scroll wheel for the next frame ("Mouse ScrollWheel" axis).
        public static void SetScroll(float value)
        {
            lock (s_Lock)
            {
                s_Scroll = value;
            }
        }

        // End of a frame (called by Engine.Frame): one-frame states clear, pressed keys release.
        internal static void EndFrame()
        {
            lock (s_Lock)
            {
                s_Down.Clear();
                s_Up.Clear();
                for (int i = 0; i < s_ButtonDown.Length; i++)
                {
                    s_ButtonDown[i] = false;
                    s_ButtonUp[i] = false;
                }
                foreach (KeyCode k in s_ReleaseAtEndFrame)
                {
                    if (s_Held.Remove(k))
                    {
                        s_Up.Add(k);
                    }
                    if (k >= KeyCode.Mouse0 && k <= KeyCode.Mouse6)
                    {
                        int b = k - KeyCode.Mouse0;
                        if (s_Button[b])
                        {
                            s_Button[b] = false;
                            s_ButtonUp[b] = true;
                        }
                    }
                }
                s_ReleaseAtEndFrame.Clear();
                s_Scroll = 0f;
                s_LastFrameMousePosition = s_MousePosition;
            }
        }

        public static Vector3 mousePosition
        {
            get
            {
                lock (s_Lock)
                {
                    return s_MousePosition;
                }
            }
        }

        public static bool GetKey(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Held.Contains(key);
            }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Down.Contains(key);
            }
        }

        public static bool GetKeyUp(KeyCode key)
        {
            lock (s_Lock)
            {
                return s_Up.Contains(key);
            }
        }

        public static bool GetMouseButton(int button)
        {
            lock (s_Lock)
            {
                return s_Button[button];
            }
        }

        public static bool GetMouseButtonDown(int button)
        {
            lock (s_Lock)
            {
                return s_ButtonDown[button];
            }
        }

        public static bool GetMouseButtonUp(int button)
        {
            lock (s_Lock)
            {
                return s_ButtonUp[button];
            }
        }

        // "Mouse X"/"Mouse Y": the mouse movement since the last frame; "Mouse ScrollWheel": the scroll fed.
        public static float GetAxis(string axisName)
        {
            lock (s_Lock)
            {
                switch (axisName)
                {
                    case "Mouse X":
                        return (s_MousePosition.x - s_LastFrameMousePosition.x) * MouseSensitivity;
                    case "Mouse Y":
                        return (s_MousePosition.y - s_LastFrameMousePosition.y) * MouseSensitivity;
                    case "Mouse ScrollWheel":
                        return s_Scroll;
                    // Any name other than these three gives 0 in this stub. Unity instead throws
                    // an ArgumentException for an axis that is not set up, and a new Unity
                    // project's default axes such as "Horizontal" and "Vertical" follow the keys
                    // held, while here they stay at 0.
                    default:
                        return 0f;
                }
            }
        }

        public static float GetAxisRaw(string axisName)
        {
            // Unity smooths key-driven axes in GetAxis but not in GetAxisRaw, whereas this stub
            // returns the same value from both.
            return GetAxis(axisName);
        }
    }

    // Unity's key codes and their numeric values.
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Clear = 12,
        Return = 13,
        Pause = 19,
        Escape = 27,
        Space = 32,
        Quote = 39,
        Comma = 44,
        Minus = 45,
        Period = 46,
        Slash = 47,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        Semicolon = 59,
        Equals = 61,
        LeftBracket = 91,
        Backslash = 92,
        RightBracket = 93,
        BackQuote = 96,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        Keypad0 = 256,
        Keypad1 = 257,
        Keypad2 = 258,
        Keypad3 = 259,
        Keypad4 = 260,
        Keypad5 = 261,
        Keypad6 = 262,
        Keypad7 = 263,
        Keypad8 = 264,
        Keypad9 = 265,
        KeypadPeriod = 266,
        KeypadDivide = 267,
        KeypadMultiply = 268,
        KeypadMinus = 269,
        KeypadPlus = 270,
        KeypadEnter = 271,
        KeypadEquals = 272,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        Insert = 277,
        Home = 278,
        End = 279,
        PageUp = 280,
        PageDown = 281,
        F1 = 282,
        F2 = 283,
        F3 = 284,
        F4 = 285,
        F5 = 286,
        F6 = 287,
        F7 = 288,
        F8 = 289,
        F9 = 290,
        F10 = 291,
        F11 = 292,
        F12 = 293,
        Numlock = 300,
        CapsLock = 301,
        ScrollLock = 302,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        RightCommand = 309,
        LeftCommand = 310,
        LeftWindows = 311,
        RightWindows = 312,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325,
        Mouse3 = 326,
        Mouse4 = 327,
        Mouse5 = 328,
        Mouse6 = 329,
    }
}
