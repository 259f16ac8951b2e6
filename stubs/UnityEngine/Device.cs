// Stand-in for the Unity engine's device side: Screen (1080 x 1920 pixels), Input (a finger that
// is also the mouse, and the back button as Escape, each held for one frame, set by the host),
// Camera (orthographic), Application, PlayerPrefs (a Key=Value file in the data folder) and Debug.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920, unlike Unity, which reports the device's actual screen.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum KeyCode { Escape }

    public enum TouchPhase { Began, Moved, Ended }

    public struct Touch
    {
        public TouchPhase phase;
        public Vector2 position;
    }

    public static class Input
    {
        static bool down, up, escape;
        static Touch[] fingers = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => fingers.Length;

        public static Touch[] touches => fingers;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        public static bool GetMouseButtonUp(int button) => button == 0 && up;

        public static bool GetKeyDown(KeyCode key) => key == KeyCode.Escape && escape;

        /// <summary>The host's finger for the next frame: down, moved or lifted at pixel x, y.</summary>
        public static void Finger(TouchPhase phase, float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            down = phase == TouchPhase.Began;
            up = phase == TouchPhase.Ended;
            fingers = new[] { new Touch { phase = phase, position = mousePosition } };
        }

        /// <summary>The phone's back button, held for the next frame.</summary>
        public static void Back() => escape = true;

        internal static void EndFrame()
        {
            down = up = escape = false;
            fingers = new Touch[0];
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        /// <summary>The active camera tagged "MainCamera".</summary>
        public static Camera main => Engine.FindAll<Camera>().FirstOrDefault(c => c.gameObject.tag == "MainCamera");

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float pixelsPerUnit = Screen.height / (2 * orthographicSize);
            var at = transform.position;
            return new Vector3(at.x + (position.x - Screen.width / 2f) / pixelsPerUnit,
                at.y + (position.y - Screen.height / 2f) / pixelsPerUnit, at.z + position.z);
        }

        public Ray ScreenPointToRay(Vector3 position) =>
            new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0)), new Vector3(0, 0, 1));
    }

    public enum RuntimePlatform { OSXPlayer, IPhonePlayer, Android }

    public static class Application
    {
        public static string persistentDataPath { get; internal set; }

        /// <summary>
        /// Always Android, whatever machine the game is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static bool isEditor => false;

        /// <summary>The phone's browser: prints the address.</summary>
        public static void OpenURL(string url) => Engine.Print("open " + url);

        public static void Quit()
        {
            Engine.SendToAll("OnApplicationQuit");
            Engine.Quitting = true;
            Engine.Print("the app quits");
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (!File.Exists(FilePath)) return;
            foreach (var line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
        }

        static void Save() => File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));

        public static int GetInt(string key) => values.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : 0;

        public static string GetString(string key) => values.TryGetValue(key, out var v) ? v : "";

        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value) => SetString(key, value.ToString());

        public static void SetString(string key, string value)
        {
            values[key] = value;
            // The file is rewritten on every change, unlike Unity, which writes on
            // PlayerPrefs.Save or when the app quits.
            Save();
        }

        public static void DeleteAll()
        {
            values.Clear();
            Save();
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print(message?.ToString());

        public static void LogWarning(object message) => Engine.Print("warning: " + message);

        public static void LogError(object message) => Engine.Print("error: " + message);
    }
}
