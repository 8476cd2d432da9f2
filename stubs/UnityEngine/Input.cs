// Stand-in for Unity's Input: keyboard state fed by the host (StandIn.Engine.SetKey). A key reads as "down" from
// the moment it is pressed until the end of the frame that follows, and as held until it is released. anyKeyDown
// also counts a controller button pressed this frame (StandIn.Engine.ControllerButtonDown).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressedThisFrame = new HashSet<KeyCode>();

        // Joysticks seen by the engine's own input; empty unless something attached one.
        internal static readonly List<string> joystickNames = new List<string>();

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return pressedThisFrame.Contains(key); }
        public static bool anyKeyDown
        {
            get
            {
                Func<bool> button = StandIn.Engine.ControllerButtonDown;
                return pressedThisFrame.Count > 0 || (button != null && button());
            }
        }
        public static string[] GetJoystickNames() { return joystickNames.ToArray(); }

        internal static void SetKeyInternal(KeyCode key, bool down)
        {
            if (down)
            {
                if (held.Add(key)) pressedThisFrame.Add(key);
            }
            else
            {
                held.Remove(key);
            }
        }

        // Called by the engine at the end of each frame: the presses seen this frame stop reading as "down".
        internal static void EndFrame() { pressedThisFrame.Clear(); }
    }
}
