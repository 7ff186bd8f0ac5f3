// Stand-in for the phone and the Unity player around the game (not Unity API): starts the engine, loads
// scenes, runs frames, turns touches, keys and clicks into input, and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        /// What the billing stand-in answers; only a test's own call may set it.
        public static bool PayAnswer;

        /// Set when the game asks the shell to exit.
        public static bool Exited;

        /// The exceptions the scripts threw, which Unity logs and goes on.
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void Start(string resourcesPath, string scenesPath, string persistentDataPath)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                Engine.DestroyNow(go);
            }
            Engine.Reset();
            Time.Reset();
            Resources.Reset();
            PlayerPrefs.Reset();
            AndroidJavaObject.Reset();
            Input.touch = null;
            Input.keyDown = null;
            // Each start draws the same numbers, so a run can be repeated.
            Random.InitState(0);
            UnityEngine.Screen.width = 1280;
            UnityEngine.Screen.height = 720;
            PayAnswer = false;
            Exited = false;
            Errors.Clear();
            Application.resourcesPath = resourcesPath;
            Application.scenesPath = scenesPath;
            Application.persistentDataPath = persistentDataPath;
        }

        /// Loads a scene at once, as the player loads its first scene.
        public static void LoadScene(string name)
        {
            Engine.LoadLevelNow(name);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count && !Exited; i++)
            {
                AndroidJavaObject.Deliver();
                Engine.Frame();
            }
        }

        public static void Seconds(float seconds)
        {
            Frames((int)Math.Ceiling(seconds / Engine.FrameTime - 1e-4));
        }

        public static void Touch(float x, float y, float dx = 0f, float dy = 0f)
        {
            Input.touch = new Touch { position = new Vector2(x, y), deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Began };
        }

        public static void Release()
        {
            if (Input.touch.HasValue)
            {
                Touch t = Input.touch.Value;
                t.phase = TouchPhase.Ended;
                t.deltaPosition = Vector2.zero;
                Input.touch = t;
            }
        }

        /// The key is down for the next frame.
        public static void Key(KeyCode key)
        {
            Input.keyDown = key;
        }

        /// Sends OnClick to the active object of that name or path, as NGUI does for a tap; false when none is there.
        public static bool Click(string nameOrPath)
        {
            GameObject target = GameObject.Find(nameOrPath)
                ?? Engine.SceneObjects().FirstOrDefault(go => go.activeInHierarchy && Path(go.transform).EndsWith("/" + nameOrPath));
            if (target == null)
            {
                return false;
            }
            target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
            return true;
        }

        public static void Pause(bool paused)
        {
            foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
            {
                go.SendMessage("OnApplicationPause", paused, SendMessageOptions.DontRequireReceiver);
            }
        }

        public static string Path(Transform t)
        {
            return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
        }

        /// The loaded scene's name, then every active label (path: text), sprite (path [sprite]) and button.
        public static string Screen()
        {
            var text = new StringBuilder("scene " + Application.loadedLevelName + "\n");
            foreach (GameObject root in Engine.SceneObjects().Where(go => go.transform.parent == null))
            {
                Describe(root, text);
            }
            return text.ToString();
        }

        static void Describe(GameObject go, StringBuilder text)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.Where(c => c is Behaviour b && b.enabled && !c.destroyed))
            {
                if (c is UILabel label)
                {
                    text.Append(Path(go.transform)).Append(": ").AppendLine(label.text);
                }
                else if (c is UISprite sprite)
                {
                    text.Append(Path(go.transform)).Append(" [").Append(sprite.spriteName).AppendLine("]");
                }
                else if (c is UIButton)
                {
                    text.Append(Path(go.transform)).AppendLine(" (button)");
                }
            }
            foreach (Transform child in go.transform)
            {
                Describe(child.gameObject, text);
            }
        }
    }
}
