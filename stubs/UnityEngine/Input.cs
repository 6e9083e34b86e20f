// Stand-in for the Unity engine: Input. The host sets keys, held keys and axes for the next frame
// through UnityHost.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> nextDown = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(nextDown);
            nextDown.Clear();
        }

        internal static void Reset()
        {
            down.Clear();
            nextDown.Clear();
            held.Clear();
            axes.Clear();
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || down.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return down.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetButtonDown(string buttonName)
        {
            // Only Jump, on Space, is known here; Unity throws ArgumentException for a button that
            // is not set up.
            return buttonName == "Jump" && down.Contains(KeyCode.Space);
        }

        public static float GetAxisRaw(string axisName)
        {
            float value;
            // An unknown axis gives 0 here, where Unity throws ArgumentException.
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }
    }
}
