// Stand-in for the Unity engine: input that the host sets, and quitting.
using System;
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode { UpArrow, DownArrow, RightArrow, LeftArrow }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public static class Input {
        // Set by the host.
        public static List<KeyCode> keys = new List<KeyCode>();
        public static Vector3 mousePosition;
        public static float scrollWheel;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }

        public static bool GetKey(KeyCode key) {
            return keys.Contains(key);
        }

        public static float GetAxis(string axisName) {
            return axisName == "Mouse ScrollWheel" ? scrollWheel : 0;
        }

        public static Touch GetTouch(int index) {
            return touches[index];
        }
    }

    public static class Application {
        public static event Action quitting;

        /// <summary>
        /// A built player ends here; the host listens to quitting.
        /// </summary>
        public static void Quit() {
            quitting?.Invoke();
        }
    }
}
