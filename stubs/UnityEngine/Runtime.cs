// Stand-in for Unity's runtime services (Time, Input, Screen, Camera, Application, Debug,
// PlayerPrefs, JsonUtility, Resources) and its attributes, written for this project from the
// game's calls. JsonUtility hands on to Newtonsoft.Json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime;
        public static float unscaledDeltaTime;

        /// <summary>
        /// Both times are set from one step, so they are always equal here, unlike Unity, where
        /// deltaTime is scaled by Time.timeScale.
        /// </summary>
        internal static void Advance(float step)
        {
            deltaTime = step;
            unscaledDeltaTime = step;
        }
    }

    /// <summary>
    /// Mouse button 0 is the finger; the host sets mouseHeld and mousePosition between frames.
    /// </summary>
    public static class Input
    {
        public static Vector3 mousePosition;
        public static bool mouseHeld;
        private static bool held;
        private static bool down;
        private static bool up;

        internal static void BeginFrame()
        {
            down = mouseHeld && !held;
            up = !mouseHeld && held;
        }

        internal static void EndFrame()
        {
            held = mouseHeld;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && down;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && mouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && up;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are writable fields with a fixed portrait default, unlike Unity, whose
        /// Screen.width and height are read-only and report the real display.
        /// </summary>
        public static int width = 1080;
        public static int height = 1920;
    }

    /// <summary>
    /// An orthographic camera: orthographicSize world units from the centre to the top edge.
    /// </summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main
        {
            get
            {
                // The first camera on any active object is taken, whatever its tag and whether or
                // not it is enabled; Unity's Camera.main needs an enabled camera tagged
                // MainCamera.
                return Engine.AllObjects().Where(go => go.activeInHierarchy).Select(go => go.GetComponent<Camera>()).FirstOrDefault(camera => camera != null);
            }
        }

        public Vector3 ScreenToWorldPoint(Vector3 point)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3(centre.x + (point.x - Screen.width / 2f) * unit, centre.y + (point.y - Screen.height / 2f) * unit, point.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            float unit = 2 * orthographicSize / Screen.height;
            Vector3 centre = transform.position;
            return new Vector3((point.x - centre.x) / unit + Screen.width / 2f, (point.y - centre.y) / unit + Screen.height / 2f, point.z);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        public static string dataPath
        {
            get { return Engine.DataPath; }
        }

        public static void Quit()
        {
            // Quit only logs and raises quitting, so the program keeps running, unlike Unity.
            Debug.Log("Application.Quit");
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Engine.Log.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Engine.Log.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Engine.Errors.Add("" + message);
            Engine.Log.WriteLine("Error: " + message);
        }

        public static void LogException(Exception exception)
        {
            LogError(exception);
        }
    }

    /// <summary>
    /// Kept in Engine.PrefsPath as JSON and written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;

        private static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = Engine.PrefsPath != null && File.Exists(Engine.PrefsPath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Engine.PrefsPath))
                        : new Dictionary<string, string>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out string value) ? int.Parse(value) : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            if (Engine.PrefsPath != null)
            {
                File.WriteAllText(Engine.PrefsPath, JsonConvert.SerializeObject(Values, Formatting.Indented));
            }
        }
    }

    /// <summary>
    /// Public fields and [SerializeField] private ones, no properties; enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        private static JsonSerializerSettings settings;

        private static JsonSerializerSettings Settings
        {
            get
            {
                if (settings == null)
                {
                    settings = new JsonSerializerSettings { ContractResolver = new FieldResolver(), ObjectCreationHandling = ObjectCreationHandling.Replace };
                }
                return settings;
            }
        }

        public static string ToJson(object obj)
        {
            return JsonConvert.SerializeObject(obj, Settings);
        }

        public static T FromJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json, Settings);
        }

        private class FieldResolver : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                return Engine.SerializedFields(objectType).Cast<MemberInfo>().ToList();
            }

            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                JsonProperty property = base.CreateProperty(member, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                return property;
            }
        }
    }

    /// <summary>
    /// Reads Application.dataPath/Resources: a path names a file without its extension, and a file
    /// with none is no asset. A Sprite or AudioClip is a blank placeholder for a file that exists.
    /// </summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(Engine.DataPath, "Resources", Path.GetDirectoryName(path));
            string file = !Directory.Exists(folder) ? null : Directory.GetFiles(folder).FirstOrDefault(name => Path.HasExtension(name) && Path.GetFileNameWithoutExtension(name) == Path.GetFileName(path));
            if (file == null)
            {
                return null;
            }
            Object asset = null;
            if (typeof(T) == typeof(TextAsset))
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            else if (typeof(T) == typeof(Sprite))
            {
                asset = new Sprite(new Rect(0, 0, 100, 100));
            }
            else if (typeof(T) == typeof(AudioClip))
            {
                asset = new AudioClip();
            }
            if (asset != null)
            {
                asset.name = Path.GetFileName(path);
            }
            // Types other than TextAsset, Sprite and AudioClip give null even when the file
            // exists, where Unity would load the asset.
            return asset as T;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; private set; }
    }

    /// <summary>A blank picture of the given size.</summary>
    public class Sprite : Object
    {
        public Rect rect;

        public Sprite(Rect rect)
        {
            this.rect = rect;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
    }

    public class PropertyAttribute : Attribute
    {
    }

    public class HeaderAttribute : PropertyAttribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName)
        {
        }
    }
}
