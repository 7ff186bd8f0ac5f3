// Stand-in for the Unity player's runtime services (the Unity engine is not available here): Time, Screen,
// Input, Application, Resources, PlayerPrefs, Debug, waits and attributes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum Space { World, Self }

    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 52, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static float timeSinceLevelLoad { get; private set; }
        public static int frameCount { get; private set; }
        static float levelStart;

        internal static void Advance()
        {
            unscaledDeltaTime = Engine.FrameTime;
            deltaTime = Engine.FrameTime * timeScale;
            time += deltaTime;
            // In this stub realtimeSinceStartup grows by the fixed frame time. In Unity it follows
            // the real clock.
            realtimeSinceStartup += unscaledDeltaTime;
            timeSinceLevelLoad = time - levelStart;
            frameCount++;
        }

        internal static void LevelLoaded()
        {
            levelStart = time;
            timeSinceLevelLoad = 0f;
        }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = time = realtimeSinceStartup = timeSinceLevelLoad = levelStart = 0f;
            frameCount = 0;
        }
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
        public static float dpi = 0f;
    }

    public struct Touch
    {
        public Vector2 position { get; internal set; }
        public Vector2 deltaPosition { get; internal set; }
        public TouchPhase phase { get; internal set; }

        public float deltaTime
        {
            // Always one frame's time in this stub. In Unity it is the time since this touch last
            // changed.
            get { return Engine.FrameTime; }
        }
    }

    public static class Input
    {
        internal static Touch? touch;
        internal static KeyCode? keyDown;

        public static int touchCount
        {
            // At most one touch in this stub. Unity counts every finger on the screen.
            get { return touch.HasValue ? 1 : 0; }
        }

        public static Touch GetTouch(int index)
        {
            // The index is ignored in this stub: any index gives the single touch. Unity rejects
            // an index at or past touchCount.
            return touch.Value;
        }

        public static Vector3 mousePosition
        {
            // Zero when no finger is down in this stub. Unity keeps reporting the last mouse
            // position.
            get { return touch.HasValue ? new Vector3(touch.Value.position.x, touch.Value.position.y, 0f) : Vector3.zero; }
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && touch.HasValue && touch.Value.phase != TouchPhase.Ended;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keyDown == key;
        }

        /// A touch begins once, then stays (moving by its delta each frame) until released; a key is down one frame.
        internal static void EndFrame()
        {
            keyDown = null;
            if (touch.HasValue)
            {
                Touch t = touch.Value;
                if (t.phase == TouchPhase.Ended)
                {
                    touch = null;
                    return;
                }
                t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                t.position += t.deltaPosition;
                touch = t;
            }
        }
    }

    public sealed class AsyncOperation
    {
        public bool isDone { get; internal set; }

        public float progress
        {
            // Fixed at 0.9 until isDone in this stub. In Unity it climbs toward 0.9 as the load
            // runs.
            get { return isDone ? 1f : 0.9f; }
        }
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Application
    {
        internal static string resourcesPath = "Resources";
        internal static string scenesPath = "Scenes";
        public static string persistentDataPath { get; internal set; } = ".";

        public static string loadedLevelName
        {
            get { return Engine.loadedLevel; }
        }

        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.pendingLevel = name;
            Engine.pendingOperation = new AsyncOperation();
            return Engine.pendingOperation;
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        /// Reads Resources/<path>.<ext> beside the program: a layout, bytes, a picture or a sound; null when missing.
        public static Object Load(string path, Type type)
        {
            if (!loaded.TryGetValue(path, out Object asset) || !asset)
            {
                string file = Directory.Exists(Path.GetDirectoryName(Path.Combine(Application.resourcesPath, path)))
                    ? Directory.GetFiles(Path.GetDirectoryName(Path.Combine(Application.resourcesPath, path)), Path.GetFileName(path) + ".*")
                        .FirstOrDefault()
                    : null;
                if (file == null)
                {
                    return null;
                }
                string name = Path.GetFileName(path);
                switch (Path.GetExtension(file))
                {
                    case ".prefab":
                        asset = Layout.LoadPrefab(file);
                        break;
                    // Pictures and sounds become empty named assets in this stub, with no file
                    // contents read. Unity gives the decoded image or audio.
                    case ".png":
                        asset = new Texture { name = name };
                        break;
                    case ".wav":
                        asset = new AudioClip { name = name };
                        break;
                    default:
                        asset = new TextAsset { name = name, bytes = File.ReadAllBytes(file) };
                        break;
                }
                loaded[path] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }

        internal static void Reset()
        {
            loaded.Clear();
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
                        }
                    }
                }
                return values;
            }
        }

        internal static void Reset()
        {
            values = null;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value.ToString(CultureInfo.InvariantCulture);
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        /// Written to the file on Save, as the phone does; Unity also saves on quit.
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, Values.Select(p => Uri.EscapeDataString(p.Key) + "\t" + Uri.EscapeDataString(p.Value)));
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }
}
