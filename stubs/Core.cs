// Stand-in for the rest of UnityEngine that the game calls, not Unity: time, input, maths, colours, the log, the
// camera (orthographic, 100 pixels a unit, centred on a 960 x 540 screen), canvases, attributes, quitting and scenes.
using System;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }

    /// <summary>
    /// Only Escape is defined here, so Player's key command parses no other name; Unity's KeyCode
    /// has a value for every key.
    /// </summary>
    public enum KeyCode { Escape }

    public static class Input
    {
        internal static KeyCode? key;
        internal static bool mouse;

        public static Vector3 mousePosition { get; internal set; }
        public static bool GetKeyDown(KeyCode keyCode) => key == keyCode;
        /// <summary>
        /// Only button 0 can report a press here; Unity also reports the right and middle buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && mouse;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0f) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1f) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color red => new Color(1f, 0f, 0f);
        public static Color green => new Color(0f, 1f, 0f);
        public static Color blue => new Color(0f, 0f, 1f);
        public static Color yellow => new Color(1f, 0.92f, 0.016f);

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Mathf.Clamp01(t);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }
    }

    public static class Mathf
    {
        public static float Clamp01(float value) => Math.Clamp(value, 0f, 1f);
        public static float Max(float a, float b) => Math.Max(a, b);
        public static int FloorToInt(float value) => (int)Math.Floor(value);
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
        public static float Range(float min, float max) => min + (max - min) * (float)(random.Next(int.MaxValue) / (double)(int.MaxValue - 1));
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// Any active camera qualifies here, whatever its tag; Unity's Camera.main returns only an
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();

        public Vector3 WorldToScreenPoint(Vector3 point) =>
            new Vector3((point.x - transform.position.x) * 100f + 480f, (point.y - transform.position.y) * 100f + 270f, point.z);
    }

    public class Canvas : Behaviour
    {
        public int sortingOrder;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public static class RectTransformUtility
    {
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 point) =>
            Math.Abs(point.x - rect.position.x) <= rect.sizeDelta.x / 2f && Math.Abs(point.y - rect.position.y) <= rect.sizeDelta.y / 2f;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// Only sets HasQuit, which ends the example's input loop and Engine.Wait; Unity's Quit
        /// shuts the player down.
        /// </summary>
        public static void Quit() => Engine.HasQuit = true;
    }

    public class AsyncOperation
    {
        readonly object gate = new object();
        Action<AsyncOperation> handlers;
        public bool isDone { get; private set; }

        // A handler added after the operation finished is called at once.
        public event Action<AsyncOperation> completed
        {
            add
            {
                lock (gate)
                {
                    if (!isDone)
                    {
                        handlers += value;
                        return;
                    }
                }
                value(this);
            }
            remove { lock (gate) handlers -= value; }
        }

        internal void Complete()
        {
            lock (gate) isDone = true;
            handlers?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.pendingScene = sceneName;
    }
}
