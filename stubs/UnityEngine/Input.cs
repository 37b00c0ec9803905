// Stand-in for UnityEngine.Input: touches, keys, mouse buttons and acceleration, as the host sends them for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public enum KeyCode { None, Escape }
    /// <summary>
    /// Touch here carries only position and phase, unlike Unity's, which also gives fingerId,
    /// deltaPosition, tapCount and more.
    /// </summary>
    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> frameTouches = new List<Touch>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseUp = new HashSet<int>();

        public static Touch[] touches => frameTouches.ToArray();
        public static Vector3 acceleration { get; set; }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetMouseButtonUp(int button) { return mouseUp.Contains(button); }

        // The host's side: what the next frame sees.
        public static void AddTouch(Vector2 position, TouchPhase phase) { frameTouches.Add(new Touch { position = position, phase = phase }); }
        public static void PressKey(KeyCode key) { keysDown.Add(key); }
        public static void ReleaseMouseButton(int button) { mouseUp.Add(button); }
        internal static void EndFrame() { frameTouches.Clear(); keysDown.Clear(); mouseUp.Clear(); }
        internal static void Reset() { EndFrame(); acceleration = Vector3.zero; }
    }
}
