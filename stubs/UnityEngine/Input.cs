// A stand-in for the Unity engine: the input of the current frame, which the host sets.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, B, D, F, I, L, M, N, P, R, T, U, W,
        Space, Return, Escape,
        KeypadPlus, KeypadMinus,
        LeftArrow, RightArrow, UpArrow, DownArrow
    }

    public static class Input
    {
        private static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static int buttonDown = -1, buttonHeld = -1, buttonUp = -1;

        public static Vector3 mousePosition { get; private set; }
        // In wheel notches.
        public static Vector2 mouseScrollDelta { get; private set; }

        // Sets one frame's input: keys pressed in it, the mouse button pressed, held and released
        // (-1 for none; a pressed button is held too), the pointer (kept when null) and the wheel.
        public static void SetFrame(IEnumerable<KeyCode> pressed, int down = -1, int held = -1, int up = -1, Vector3? pointer = null, float scroll = 0)
        {
            keys = new HashSet<KeyCode>(pressed);
            buttonDown = down;
            buttonHeld = down >= 0 ? down : held;
            buttonUp = up;
            mousePosition = pointer ?? mousePosition;
            mouseScrollDelta = new Vector2(0, scroll);
        }

        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static bool GetMouseButton(int button) => buttonHeld == button;
        public static bool GetMouseButtonDown(int button) => buttonDown == button;
        public static bool GetMouseButtonUp(int button) => buttonUp == button;

        // A tenth of a wheel notch.
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? mouseScrollDelta.y / 10 : 0;
    }

    public static class Debug
    {
        public static void Log(object message) => System.Console.Error.WriteLine(message);
        public static void LogError(object message) => System.Console.Error.WriteLine("error: " + message);
    }
}
