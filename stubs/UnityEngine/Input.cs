// Stands in for UnityEngine.Input: touches, mouse, keys and axes as the host feeds them, else zero.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static Touch[] currentTouches = new Touch[0];
        static Vector3 mouse;
        static readonly HashSet<int> buttonsHeld = new HashSet<int>();
        static readonly HashSet<int> buttonsLastFrame = new HashSet<int>();
        static readonly HashSet<int> buttonsThisFrame = new HashSet<int>();
        static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysLastFrame = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool multiTouchEnabled = true;

        public static int touchCount
        {
            get { return currentTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])currentTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return currentTouches[index];
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            return buttonsThisFrame.Contains(button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttonsThisFrame.Contains(button) && !buttonsLastFrame.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !buttonsThisFrame.Contains(button) && buttonsLastFrame.Contains(button);
        }

        public static bool GetKey(KeyCode key)
        {
            return keysThisFrame.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysThisFrame.Contains(key) && !keysLastFrame.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keysThisFrame.Contains(key) && keysLastFrame.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            float value;
            // An axis that was never set reads 0 here, while Unity throws an ArgumentException for
            // an axis not set up in the Input Manager.
            return axes.TryGetValue(axisName, out value) ? value : 0f;
        }

        // Stand-in only: the host's setters. Key and button changes count from the next frame,
        // so that GetKeyDown / GetMouseButtonDown are true for exactly that one frame.

        public static void SetTouches(params Touch[] touches)
        {
            currentTouches = touches ?? new Touch[0];
        }

        public static void SetMousePosition(Vector3 position)
        {
            mouse = position;
        }

        public static void SetMouseButton(int button, bool down)
        {
            if (down)
            {
                buttonsHeld.Add(button);
            }
            else
            {
                buttonsHeld.Remove(button);
            }
        }

        public static void SetKey(KeyCode key, bool down)
        {
            if (down)
            {
                keysHeld.Add(key);
            }
            else
            {
                keysHeld.Remove(key);
            }
        }

        public static void SetAxis(string axisName, float value)
        {
            axes[axisName] = value;
        }

        internal static void BeginFrame()
        {
            buttonsLastFrame.Clear();
            buttonsLastFrame.UnionWith(buttonsThisFrame);
            buttonsThisFrame.Clear();
            buttonsThisFrame.UnionWith(buttonsHeld);
            keysLastFrame.Clear();
            keysLastFrame.UnionWith(keysThisFrame);
            keysThisFrame.Clear();
            keysThisFrame.UnionWith(keysHeld);
        }

        internal static void ResetState()
        {
            currentTouches = new Touch[0];
            mouse = Vector3.zero;
            buttonsHeld.Clear();
            buttonsLastFrame.Clear();
            buttonsThisFrame.Clear();
            keysHeld.Clear();
            keysLastFrame.Clear();
            keysThisFrame.Clear();
            axes.Clear();
            multiTouchEnabled = true;
        }
    }
}
