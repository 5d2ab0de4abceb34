// Stand-in for the Unity engine: keyboard and mouse wheel, held and released by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, UpArrow, DownArrow, LeftArrow, RightArrow, LeftShift, RightShift, LeftAlt, RightAlt }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static float wheel;

        public static void HoldKey(KeyCode key)
        {
            if (held.Add(key)) pressed.Add(key);
        }

        public static void ReleaseKey(KeyCode key) => held.Remove(key);

        /// <summary>The wheel moves by amount for the next frame.</summary>
        public static void Scroll(float amount) => wheel = amount;

        internal static void EndFrame()
        {
            pressed.Clear();
            wheel = 0f;
        }

        internal static void Reset()
        {
            held.Clear();
            EndFrame();
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>Both players read the same axes: D/RightArrow and W/UpArrow give +1, A/LeftArrow and S/DownArrow -1.</summary>
        public static float GetAxisRaw(string axis)
        {
            switch (axis)
            {
                case "Horizontal": return Axis(KeyCode.D, KeyCode.RightArrow) - Axis(KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Axis(KeyCode.W, KeyCode.UpArrow) - Axis(KeyCode.S, KeyCode.DownArrow);
                default: throw new System.ArgumentException("no input axis " + axis);
            }
        }

        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? wheel : GetAxisRaw(axis);

        static float Axis(KeyCode a, KeyCode b) => GetKey(a) || GetKey(b) ? 1f : 0f;
    }
}
