// Stand-in for the Unity engine (UnityEngine): input set by the host, time, screen, physics raycasts,
// application, player prefs (in memory), resources read beside the program, and the debug log.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine
{
    /// <summary>
    /// The host writes the input, time and screen fields, and button presses are worked out once
    /// per frame; raycasts test the boxes of live colliders; prefs live in memory, and logs and
    /// URLs go to the console.
    /// </summary>
    public struct Touch
    {
        public Vector2 position, deltaPosition;
    }

    /// <summary>The host sets mousePosition, leftButtonHeld and touches; the frame works out presses.</summary>
    public static class Input
    {
        static bool wasHeld, down;
        internal static bool mouseUp;
        public static bool leftButtonHeld;
        public static Vector3 mousePosition;
        public static Touch[] touches = new Touch[0];

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        /// <summary>
        /// Only the left button is tracked, so any other button reads false.
        /// </summary>
        public static bool GetMouseButton(int button) { return button == 0 && leftButtonHeld; }
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        /// <summary>
        /// Any other button name gives false, unlike Unity, which throws for a button that is not
        /// set up.
        /// </summary>
        public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && down; }

        internal static void BeginFrame()
        {
            down = leftButtonHeld && !wasHeld;
            mouseUp = !leftButtonHeld && wasHeld;
            wasHeld = leftButtonHeld;
        }

        internal static void Clear()
        {
            leftButtonHeld = wasHeld = down = mouseUp = false;
            mousePosition = Vector3.zero;
            touches = new Touch[0];
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float timeScale = 1;
        public static int frameCount;
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 480;
        public static int sleepTimeout;
    }

    public static class Physics
    {
        /// <summary>The nearest active collider in front of the ray's origin.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Engine.Live().Select(g => g.collider).Where(c => c && c.enabled))
            {
                float distance;
                if (Hits(ray, c.bounds, out distance) && distance < hit.distance)
                    hit = new RaycastHit { collider = c, distance = distance };
            }
            return hit.collider != null;
        }

        static bool Hits(Ray ray, Bounds b, out float distance)
        {
            float near = 0, far = float.MaxValue;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] min = { b.min.x, b.min.y, b.min.z }, max = { b.max.x, b.max.y, b.max.z };
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
                if (near > far) return false;
            }
            distance = near;
            return true;
        }
    }

    public enum SystemLanguage { Basque, English, Spanish, Unknown }

    public static class Application
    {
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void LoadLevel(int index) { Engine.RequestLevel(index); }

        /// <summary>
        /// The address is printed rather than opened.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }

        /// <summary>From the environment's LANG: es, eu and en are known, anything else is Unknown.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
                if (lang.StartsWith("es")) return SystemLanguage.Spanish;
                if (lang.StartsWith("eu")) return SystemLanguage.Basque;
                if (lang.StartsWith("en")) return SystemLanguage.English;
                return SystemLanguage.Unknown;
            }
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values are held in memory only and are lost when the program ends, unlike Unity, which
        /// keeps them between runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) { object v; return values.TryGetValue(key, out v) && v is int ? (int)v : 0; }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static string GetString(string key) { object v; return values.TryGetValue(key, out v) && v is string ? (string)v : ""; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    /// <summary>Reads Resources/ beside the program: path.xml as a TextAsset, path.prefab as a blank prefab.</summary>
    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string name = Path.GetFileName(path);
            if (type == typeof(TextAsset) && File.Exists(file + ".xml"))
                return new TextAsset { name = name, text = File.ReadAllText(file + ".xml") };
            if (type == typeof(GameObject) && File.Exists(file + ".prefab"))
                return Engine.Prefab(name);
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("ERROR: " + message); }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }

    public static class WWW
    {
        /// <summary>Form URL encoding: spaces become '+', other reserved characters %XX.</summary>
        public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
    }
}
