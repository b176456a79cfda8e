// A stand-in for the game engine (UnityEngine), not the engine: the input that the host sets each frame.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        UpArrow, DownArrow, RightArrow, LeftArrow, Escape, Delete, LeftShift, RightShift
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>(), Down = new HashSet<KeyCode>(), Up = new HashSet<KeyCode>();
        private static readonly bool[] MouseHeld = new bool[3], MouseDown = new bool[3], MouseUp = new bool[3];
        private static float _scroll;

        /// <summary>In screen pixels, from the bottom left; the host sets it.</summary>
        public static Vector3 mousePosition { get; set; }

        public static bool anyKeyDown => Down.Count > 0 || MouseDown.Any(b => b);

        public static bool GetKey(KeyCode key) => Held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        // A key's name: "c" is C, "2" is Alpha2.
        public static bool GetKeyDown(string name) =>
            GetKeyDown(Enum.Parse<KeyCode>(name.Length == 1 && char.IsDigit(name[0]) ? "Alpha" + name : name, true));

        public static bool GetMouseButton(int button) => MouseHeld[button];

        public static bool GetMouseButtonDown(int button) => MouseDown[button];

        public static bool GetMouseButtonUp(int button) => MouseUp[button];

        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                // Unlike Unity's GetAxis, which with the default input settings eases toward the
                // held direction over several frames, the two key axes here jump straight to -1, 0
                // or 1, as GetAxisRaw does.
                case "Horizontal": return Axis(KeyCode.RightArrow, KeyCode.D) - Axis(KeyCode.LeftArrow, KeyCode.A);
                case "Vertical": return Axis(KeyCode.UpArrow, KeyCode.W) - Axis(KeyCode.DownArrow, KeyCode.S);
                case "Mouse ScrollWheel": return _scroll;
                default: throw new ArgumentException($"Input axis {axisName} is not set up.");
            }
        }

        private static float Axis(KeyCode key, KeyCode other) => Held.Contains(key) || Held.Contains(other) ? 1f : 0f;

        /// <summary>HOST: presses or releases a key.</summary>
        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? Held.Add(key) : Held.Remove(key))
                (pressed ? Down : Up).Add(key);
        }

        /// <summary>HOST: presses or releases a mouse button (0 left, 1 right, 2 middle).</summary>
        public static void SetMouseButton(int button, bool pressed)
        {
            if (MouseHeld[button] == pressed)
                return;
            MouseHeld[button] = pressed;
            (pressed ? MouseDown : MouseUp)[button] = true;
        }

        /// <summary>HOST: this frame's scroll.</summary>
        public static void Scroll(float delta) => _scroll = delta;

        internal static void EndFrame()
        {
            Down.Clear();
            Up.Clear();
            Array.Clear(MouseDown);
            Array.Clear(MouseUp);
            _scroll = 0f;
        }
    }
}
