// Stand-in for the Unity engine (not the real engine): input that the host sets for each frame,
// read the way Unity's Input reads it, and PlayerPrefs kept in a file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None, Space, Escape, Return, LeftArrow, RightArrow, UpArrow, DownArrow }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public float deltaTime;
        public TouchPhase phase;
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> keysBefore = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3];
        static readonly bool[] buttonsBefore = new bool[3];
        static Touch? touch;

        // Unity's mouse position: pixels from the bottom-left corner.
        public static Vector3 mousePosition { get; set; }
        public static Vector3 acceleration { get; set; }

        public static void SetKey(KeyCode key, bool held)
        {
            if (held) keys.Add(key);
            else keys.Remove(key);
        }

        public static void SetMouseButton(int button, bool held) { buttons[button] = held; }

        // A touch begins, moves to the position, or (null) ends; it also moves the mouse, as
        // Unity's mouse simulation does.
        public static void SetTouch(Vector2? position)
        {
            if (position.HasValue)
            {
                Vector2 p = position.Value;
                touch = touch == null || touch.Value.phase == TouchPhase.Ended
                    ? new Touch { position = p, phase = TouchPhase.Began, deltaTime = Time.deltaTime }
                    : new Touch { position = p, deltaPosition = p - touch.Value.position, phase = TouchPhase.Moved, deltaTime = Time.deltaTime };
                mousePosition = p;
            }
            else if (touch != null)
            {
                Touch t = touch.Value;
                t.phase = TouchPhase.Ended;
                t.deltaPosition = Vector2.zero;
                touch = t;
            }
            buttons[0] = position.HasValue;
        }

        internal static void EndFrame()
        {
            keysBefore.Clear();
            keysBefore.UnionWith(keys);
            buttons.CopyTo(buttonsBefore, 0);
            if (touch == null) return;
            Touch t = touch.Value;
            if (t.phase == TouchPhase.Ended) touch = null;
            else
            {
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touch = t;
            }
        }

        public static bool GetKey(KeyCode key) { return keys.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key) && !keysBefore.Contains(key); }
        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }

        /// <summary>
        /// At most one touch exists, with fingerId always 0, whereas Unity reports one entry for
        /// each finger on the screen.
        /// </summary>
        public static Touch[] touches { get { return touch == null ? new Touch[0] : new[] { touch.Value }; } }
        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
    }

    public static class PlayerPrefs
    {
        // The file the host names; one "key=value" a line.
        public static string FilePath = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                        foreach (string line in File.ReadAllLines(FilePath).Where(l => l.Contains('=')))
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteKey(string key) { Values.Remove(key); }

        public static string[] Dump() { return Values.OrderBy(p => p.Key).Select(p => p.Key + "=" + p.Value).ToArray(); }

        /// <summary>
        /// Prefs reach the file only when Save is called, even on Application.Quit. Unity also
        /// writes them to disk when the application quits.
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(FilePath, Dump());
        }
    }
}
