// Stand-in for Unity's Input: touches, tilt, axes, buttons and keys that the host gives for a
// frame. Not Unity's code; see README.md.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        internal sealed class Frame
        {
            public readonly List<Touch> touches = new List<Touch>();
            public readonly HashSet<string> buttonsDown = new HashSet<string>();
            public readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
            public Vector2? click;
        }

        internal static Frame next = new Frame();

        internal static Frame current = new Frame();

        internal static readonly HashSet<string> held = new HashSet<string>();

        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 acceleration { get; internal set; }

        public static int touchCount { get { return current.touches.Count; } }

        public static Touch[] touches { get { return current.touches.ToArray(); } }

        public static Touch GetTouch(int index)
        {
            return current.touches[index];
        }

        /// <summary>
        /// An axis the host never set gives 0 here, while Unity throws for an axis that is not set
        /// up. A set value stays fixed, with no smoothing.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            return axes.TryGetValue(axisName, out float value) ? value : 0;
        }

        public static bool GetButtonDown(string buttonName)
        {
            return current.buttonsDown.Contains(buttonName);
        }

        public static bool GetButton(string buttonName)
        {
            return held.Contains(buttonName) || current.buttonsDown.Contains(buttonName);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return current.keysDown.Contains(key);
        }

        internal static void BeginFrame()
        {
            current = next;
            next = new Frame();
        }

        internal static void EndFrame()
        {
            current = new Frame();
        }

        internal static void Clear()
        {
            next = new Frame();
            current = new Frame();
            held.Clear();
        }
    }
}
