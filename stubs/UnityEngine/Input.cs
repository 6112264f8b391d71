// Stand-in for UnityEngine (engine core): Input — mouse, one-finger touch and keys, set by the host between frames.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // Raw state the host sets; the frame state below is derived from it at the start of each frame.
        private static readonly bool[] rawButtons = new bool[3];
        private static readonly HashSet<KeyCode> rawKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> taps = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        private static bool rawTouch;
        private static Vector3 rawPosition;

        private static readonly bool[] buttons = new bool[3];
        private static readonly bool[] buttonsDown = new bool[3];
        private static readonly bool[] buttonsUp = new bool[3];
        private static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        private static bool touching;
        private static Touch touch;

        /// <summary>
        /// Only stored here: the stub never reports more than one touch whatever this holds, while
        /// Unity reports several fingers when it is true.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttonsDown[button]; }
        public static bool GetMouseButtonUp(int button) { return buttonsUp[button]; }
        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }

        public static int touchCount
        {
            get { return touching ? 1 : 0; }
        }

        /// <summary>
        /// The index is ignored and the single stored touch comes back even when touchCount is 0,
        /// whereas Unity selects a finger by this index and throws for one that is not on the
        /// screen.
        /// </summary>
        public static Touch GetTouch(int index)
        {
            return touch;
        }

        // Host API -----------------------------------------------------------------

        public static void SetMouseButton(int button, bool pressed)
        {
            rawButtons[button] = pressed;
        }

        // One finger on the screen; as on a phone it also drives mouse button 0 and mousePosition.
        public static void SetTouch(bool pressed, Vector2 position)
        {
            rawTouch = pressed;
            rawButtons[0] = pressed;
            rawPosition = position;
        }

        // Down for the next frame, up the frame after.
        public static void PressKey(KeyCode key)
        {
            taps.Add(key);
        }

        internal static void BeginFrame()
        {
            foreach (KeyCode k in releaseNext)
                rawKeys.Remove(k);
            releaseNext.Clear();
            foreach (KeyCode k in taps)
            {
                rawKeys.Add(k);
                releaseNext.Add(k);
            }
            taps.Clear();
            for (int i = 0; i < 3; i++)
            {
                buttonsDown[i] = rawButtons[i] && !buttons[i];
                buttonsUp[i] = !rawButtons[i] && buttons[i];
                buttons[i] = rawButtons[i];
            }
            keysDown.Clear();
            keysUp.Clear();
            foreach (KeyCode k in rawKeys)
                if (!keys.Contains(k))
                    keysDown.Add(k);
            foreach (KeyCode k in keys)
                if (!rawKeys.Contains(k))
                    keysUp.Add(k);
            keys.Clear();
            keys.UnionWith(rawKeys);
            Vector2 old = touch.position;
            if (rawTouch)
            {
                TouchPhase phase = !touching || touch.phase == TouchPhase.Ended ? TouchPhase.Began
                    : (Vector2)rawPosition != old ? TouchPhase.Moved : TouchPhase.Stationary;
                touch = new Touch { position = rawPosition, phase = phase };
                touching = true;
            }
            else if (touching && touch.phase != TouchPhase.Ended)
                touch = new Touch { position = rawPosition, phase = TouchPhase.Ended };
            else
                touching = false;
            mousePosition = rawPosition;
        }

        internal static void Reset()
        {
            for (int i = 0; i < 3; i++)
                rawButtons[i] = buttons[i] = buttonsDown[i] = buttonsUp[i] = false;
            rawKeys.Clear();
            taps.Clear();
            releaseNext.Clear();
            keys.Clear();
            keysDown.Clear();
            keysUp.Clear();
            rawTouch = touching = false;
            touch = new Touch();
            rawPosition = Vector3.zero;
            mousePosition = Vector3.zero;
            multiTouchEnabled = true;
        }
    }
}
