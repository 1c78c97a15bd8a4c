// Stand-in for UnityEngine.Input: the host queues what a finger or key does, one state a frame; the
// scripts read it as the device would report it (mouse button 0 and one touch for a finger).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32, A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, UpArrow = 273, DownArrow, RightArrow, LeftArrow, LeftShift = 304, Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        /// <summary>One frame of input: where the finger is (null: not down) and the keys pressed in that frame.</summary>
        public sealed class State
        {
            public Vector2? finger;
            public KeyCode key;
        }

        static readonly Queue<State> queue = new Queue<State>();
        static Vector2? finger, lastFinger;
        static KeyCode keyDown;
        static Vector2 lastPosition;

        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration => Vector3.zero;

        /// <summary>The host's way in: each queued state is one frame.</summary>
        public static void Enqueue(State s) => queue.Enqueue(s);
        public static int Pending => queue.Count;

        internal static void BeginFrame()
        {
            lastFinger = finger;
            lastPosition = mousePosition;
            if (queue.Count > 0)
            {
                var s = queue.Dequeue();
                finger = s.finger;
                keyDown = s.key;
            }
            else { finger = null; keyDown = KeyCode.None; }
            if (finger.HasValue) mousePosition = finger.Value;
            else if (lastFinger.HasValue) mousePosition = lastFinger.Value;
            if (!lastFinger.HasValue) lastPosition = mousePosition;   // a finger put down has not moved yet
        }
        internal static void EndFrame() { }
        internal static void Reset() { queue.Clear(); finger = lastFinger = null; keyDown = KeyCode.None; mousePosition = Vector3.zero; lastPosition = Vector2.zero; }

        public static bool GetMouseButton(int button) => button == 0 && finger.HasValue;
        public static bool GetMouseButtonDown(int button) => button == 0 && finger.HasValue && !lastFinger.HasValue;
        public static bool GetMouseButtonUp(int button) => button == 0 && !finger.HasValue && lastFinger.HasValue;
        public static bool GetKeyDown(KeyCode key) => keyDown == key;
        /// <summary>"Mouse X"/"Mouse Y": the pointer's movement since the last frame in pixels times 0.1, the default
        /// sensitivity of Unity's Input Manager for these axes.</summary>
        public static float GetAxis(string axis)
        {
            Vector2 d = (Vector2)mousePosition - lastPosition;
            return axis == "Mouse X" ? d.x * 0.1f : axis == "Mouse Y" ? d.y * 0.1f : 0f;
        }

        public static int touchCount => finger.HasValue || lastFinger.HasValue ? 1 : 0;
        public static Touch GetTouch(int index)
        {
            if (touchCount == 0) throw new System.ArgumentException("Index out of bounds.");
            var phase = !lastFinger.HasValue ? TouchPhase.Began : !finger.HasValue ? TouchPhase.Ended
                : finger.Value == lastFinger.Value ? TouchPhase.Stationary : TouchPhase.Moved;
            Vector2 pos = finger ?? lastFinger.Value;
            return new Touch { position = pos, deltaPosition = lastFinger.HasValue ? pos - lastFinger.Value : Vector2.zero, phase = phase };
        }
    }
}
