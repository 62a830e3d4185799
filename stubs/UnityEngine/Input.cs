// Stand-in for Unity's Input, Touch, TouchPhase and KeyCode.
//
// There is no input unless a test sets it, between frames, with the setters below:
// - SetMouseButton(button, down, position): moves the pointer and presses or releases a button.
// - SetTouches(touches): the touches of the next frame. At each frame's end, as on a device, Began and Moved
//   touches become Stationary and Ended or Canceled ones are gone. As with Unity's default mouse simulation, the
//   first touch also moves the pointer and drives mouse button 0 (no touches: released).
// - PressKey(key): GetKeyDown answers true until the end of the next frame.
// The one-frame states end in ModuleRunner's end-of-frame step; EngineHost.Reset clears everything.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        const int Buttons = 7;
        static readonly bool[] s_Held = new bool[Buttons], s_Down = new bool[Buttons], s_Up = new bool[Buttons];
        static readonly HashSet<KeyCode> s_Keys = new HashSet<KeyCode>();
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_MousePosition;

        public static Vector3 mousePosition => s_MousePosition;

        public static int touchCount => s_Touches.Length;
        public static Touch GetTouch(int index) => s_Touches[index];

        public static bool GetKeyDown(KeyCode key) => s_Keys.Contains(key);

        static bool Valid(int button) => button >= 0 && button < Buttons;

        public static void SetMouseButton(int button, bool down, Vector3 position)
        {
            ModuleRunner.Ensure();
            s_MousePosition = position;
            if (!Valid(button) || s_Held[button] == down) return;
            s_Held[button] = down;
            if (down) s_Down[button] = true;
            else s_Up[button] = true;
        }

        public static void SetTouches(params Touch[] touches)
        {
            ModuleRunner.Ensure();
            s_Touches = touches == null ? new Touch[0] : (Touch[])touches.Clone();
            if (s_Touches.Length == 0) { SetMouseButton(0, false, s_MousePosition); return; }
            var first = s_Touches[0];
            SetMouseButton(0, first.phase != TouchPhase.Ended && first.phase != TouchPhase.Canceled, first.position);
        }

        public static void PressKey(KeyCode key)
        {
            ModuleRunner.Ensure();
            s_Keys.Add(key);
        }

        internal static void EndOfFrame()
        {
            for (int i = 0; i < Buttons; i++) s_Down[i] = s_Up[i] = false;
            s_Keys.Clear();
            var left = new List<Touch>();
            foreach (var t in s_Touches)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled) continue;
                left.Add(new Touch { position = t.position, phase = TouchPhase.Stationary });
            }
            s_Touches = left.ToArray();
        }

        internal static void ResetState()
        {
            for (int i = 0; i < Buttons; i++) s_Held[i] = s_Down[i] = s_Up[i] = false;
            s_Keys.Clear();
            s_Touches = new Touch[0];
            s_MousePosition = Vector3.zero;
        }
    }
}
