// A plain stand-in for the Unity engine, written from the scripts' calls: Input (set by the host
// frame by frame), Time, Random, Debug, Cursor and an orthographic Camera over a fixed screen.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Tab = 9, Escape = 27, A = 97, D = 100, E = 101, M = 109, R = 114, S = 115, W = 119,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, LeftShift = 304, Mouse0 = 323
    }

    public static class Input
    {
        static HashSet<KeyCode> next = new HashSet<KeyCode>(), held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host only: a key or mouse button held or let go, from the next frame on.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) next.Add(key); else next.Remove(key);
        }

        internal static void BeginFrame()
        {
            before = held;
            held = new HashSet<KeyCode>(next);
        }

        internal static void Reset()
        {
            next.Clear(); held.Clear(); before.Clear();
            mousePosition = Vector3.zero;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && before.Contains(key);
        public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);

        public static float GetAxisRaw(string axisName)
        {
            // Any axis name other than "Horizontal" is read as the vertical keys here, while Unity
            // throws for an axis that is not set up in its input settings.
            bool horizontal = axisName == "Horizontal";
            bool plus = GetKey(horizontal ? KeyCode.D : KeyCode.W) || GetKey(horizontal ? KeyCode.RightArrow : KeyCode.UpArrow);
            bool minus = GetKey(horizontal ? KeyCode.A : KeyCode.S) || GetKey(horizontal ? KeyCode.LeftArrow : KeyCode.DownArrow);
            return (plus ? 1 : 0) - (minus ? 1 : 0);
        }

        /// <summary>
        /// This gives the raw -1, 0 or 1 at once, unlike Unity, which eases the value toward the
        /// keys with its sensitivity and gravity settings.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
    }

    public static class Time
    {
        internal static double timeDouble, fixedTimeDouble;
        internal static bool inFixedStep;
        static float frameDelta;
        static float scale = 1;

        public static float time => (float)(inFixedStep ? fixedTimeDouble : timeDouble);
        public static float deltaTime => inFixedStep ? fixedDeltaTime : frameDelta;
        /// <summary>
        /// Fixed at 0.02 and read-only here, while Unity lets scripts set it.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;

        public static float timeScale
        {
            get => scale;
            set
            {
                if (value < 0 || value > 100) Debug.LogError("Time.timeScale is out of range. Needs to be between 0 and 100.");
                else scale = value;
            }
        }

        internal static void BeginFrame(float frameTime)
        {
            frameDelta = frameTime * scale;
            timeDouble += frameDelta;
        }

        internal static void BeginFixedStep()
        {
            fixedTimeDouble += fixedDeltaTime;
            inFixedStep = true;
        }

        internal static void Reset()
        {
            timeDouble = fixedTimeDouble = frameDelta = 0;
            scale = 1;
        }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 0, so every run gives the same numbers until InitState is called; Unity
        /// seeds from a varying value at startup.
        /// </summary>
        static System.Random random = new System.Random(0);
        public static void InitState(int seed) => random = new System.Random(seed);
        public static float value => (float)random.NextDouble();
        public static int Range(int minInclusive, int maxExclusive) => maxExclusive <= minInclusive ? minInclusive : random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// This can never return the maximum, because value never reaches 1, unlike Unity, where
        /// Random.value and the float Range include it.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * value;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        /// <summary>
        /// An empty body, so nothing is drawn, unlike Unity, which draws the line in the Scene
        /// view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public class Camera : Behaviour
    {
        /// <summary>The fixed screen, in pixels.</summary>
        public const float ScreenWidth = 1920, ScreenHeight = 1080;
        public float orthographicSize = 5;

        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float unitsPerPixel = orthographicSize / (ScreenHeight / 2);
            Vector3 c = transform.position;
            return new Vector3(c.x + (p.x - ScreenWidth / 2) * unitsPerPixel, c.y + (p.y - ScreenHeight / 2) * unitsPerPixel, c.z + p.z);
        }
    }
}
