// Stand-in for UnityEngine.Input: keys, mouse buttons, pointer and wheel as the player's commands
// set them for the frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, A, D, F, R, S, W, Y, Z, Escape, LeftControl, PageUp, PageDown, KeypadPlus, KeypadMinus,
        UpArrow, DownArrow, LeftArrow, RightArrow,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        internal static readonly bool[] buttons = new bool[3], buttonsDown = new bool[3], buttonsUp = new bool[3];
        internal static float scroll;

        public static Vector3 mousePosition { get; internal set; }
        public static bool anyKeyDown => pressed.Count > 0 || buttonsDown[0] || buttonsDown[1] || buttonsDown[2];

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
        /// <summary>
        /// An unknown name gives KeyCode.None and so false here, where Unity throws.
        /// </summary>
        public static bool GetKey(string name) => GetKey(Named(name));
        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttonsDown[button];
        public static bool GetMouseButtonUp(int button) => buttonsUp[button];
        /// <summary>
        /// Any other axis gives 0 here, where Unity reads the axis or throws for a name that is not
        /// set up.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse ScrollWheel" ? scroll : 0;

        // Unity's key names for the arrow keys ("up", "down", "left", "right").
        internal static KeyCode Named(string name) => name switch
        {
            "up" => KeyCode.UpArrow,
            "down" => KeyCode.DownArrow,
            "left" => KeyCode.LeftArrow,
            "right" => KeyCode.RightArrow,
            _ => System.Enum.TryParse(name, true, out KeyCode k) ? k : KeyCode.None,
        };
    }
}
