// Stand-in for the Unity engine's services and plain components (PlayerPrefs, Resources, Camera,
// Input, Application, Debug, renderers, sprites, audio): only what the game's scripts use. Nothing
// is drawn or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> sValues = new Dictionary<string, string>();
        static string sFile;

        /// <summary>
        /// Keeps the prefs in a file, one key=value a line, read now and written on every change.
        /// </summary>
        public static void useFile(string path)
        {
            sFile = path;
            sValues = File.Exists(path)
                ? File.ReadAllLines(path).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1])
                : new Dictionary<string, string>();
        }

        public static int GetInt(string key)
        {
            // Ints are stored as text in the same table as strings, so GetInt parses a value set
            // by SetString and GetString returns an int's digits; Unity keeps the two types apart
            // and gives the default instead.
            return sValues.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key)
        {
            return sValues.TryGetValue(key, out string v) ? v : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            sValues[key] = value;
            if (sFile != null)
            {
                File.WriteAllLines(sFile, sValues.Select(p => p.Key + "=" + p.Value));
            }
        }

        internal static void reset()
        {
            sValues = new Dictionary<string, string>();
            sFile = null;
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public static class Resources
    {
        /// <summary>
        /// Reads Resources/&lt;path&gt;.xml beside the game's assembly, or gives null.
        /// </summary>
        public static Object Load(string path)
        {
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".xml");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    public class Camera : Behaviour
    {
        public const float screenWidth = 1280, screenHeight = 720;
        public float orthographicSize = 5;
        public float aspect = screenWidth / screenHeight;

        /// <summary>
        /// The active camera tagged MainCamera.
        /// </summary>
        public static Camera main
        {
            get { return Engine.all().Where(go => go.activeInHierarchy && go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            // Assumes a fixed 1280 by 720 screen and ignores the camera's rotation, whereas Unity
            // uses the real screen size.
            return new Vector3(p.x + (position.x / screenWidth - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (position.y / screenHeight - 0.5f) * 2 * orthographicSize, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(((position.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * screenWidth,
                ((position.y - p.y) / (2 * orthographicSize) + 0.5f) * screenHeight, position.z - p.z);
        }
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    /// <summary>
    /// The host sets the pointer and keys; the button and key edges last one frame.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        static bool sDown, sHeld, sUp;
        static KeyCode sKey;

        /// <summary>
        /// Only the left button is tracked, so any other button always reads false, and only one
        /// key press is held per frame.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && sDown; }
        public static bool GetMouseButton(int button) { return button == 0 && sHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && sUp; }
        public static bool GetKeyDown(KeyCode key) { return key == sKey; }

        public static void press(Vector3 screen)
        {
            mousePosition = screen;
            sDown = sHeld = true;
        }

        public static void move(Vector3 screen)
        {
            mousePosition = screen;
            sHeld = true;
        }

        public static void release(Vector3 screen)
        {
            mousePosition = screen;
            sHeld = false;
            sUp = true;
        }

        public static void key(KeyCode key)
        {
            sKey = key;
        }

        internal static void endFrame()
        {
            sDown = sUp = false;
            sKey = KeyCode.None;
        }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool isQuitting;

        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }

        public static void Quit()
        {
            // Only sets a flag; unlike Unity, the process keeps running.
            isQuitting = true;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        Material mMaterial;

        /// <summary>
        /// Each renderer, copies included, gets a material of its own.
        /// </summary>
        public Material material
        {
            get { return mMaterial ?? (mMaterial = new Material()); }
        }

        internal override Component copy()
        {
            var r = (Renderer)base.copy();
            r.mMaterial = null;
            return r;
        }
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Channels and stream are ignored and no sample data is kept, only the length.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            // isPlaying stays true until Stop, even past the clip's length, unlike Unity, which
            // clears it when a non-looping clip ends.
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }
}
