// Stand-in of the Unity engine (UnityEngine): value types, input fed by the host, Application, PlayerPrefs,
// JsonUtility (Newtonsoft.Json behind it), Debug, textures, WWW and WWWForm.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public float magnitude => (float)Math.Sqrt(x * x + y * y);
        public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    }

    public struct Rect
    {
        public float width, height;
        public Rect(float width, float height) { this.width = width; this.height = height; }
    }

    public struct LocationInfo
    {
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public enum FontStyle { Normal, Bold }

    public enum RuntimePlatform { LinuxPlayer = 13, Android = 11 }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    // Named by a using alias in src/ (EnterAccount); nothing of it is called.
    public static class Random
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.Error.WriteLine(message);
    }

    // Keys and touches are fed by the host and last one frame.
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        /// <summary>
        /// True only in the frame the host pressed the key, while Unity's GetKey stays true as long
        /// as the key is held; GetKeyDown gives the same answer here.
        /// </summary>
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];

        public static void Press(KeyCode key) => keys.Add(key);
        public static void SetTouches(params Touch[] t) => touches = t;

        internal static void EndFrame()
        {
            keys.Clear();
            touches = new Touch[0];
        }
    }

    // Platform and paths come from settings (UNITY_PLATFORM, UNITY_DATA_PATH, UNITY_STREAMING_ASSETS_PATH,
    // UNITY_PERSISTENT_DATA_PATH); OpenURL prints the address on the screen.
    public static class Application
    {
        static string Setting(string name, string fallback) => Environment.GetEnvironmentVariable(name) is string s && s != "" ? s : fallback;

        public static RuntimePlatform platform => Enum.Parse<RuntimePlatform>(Setting("UNITY_PLATFORM", "LinuxPlayer"));
        public static string dataPath => Setting("UNITY_DATA_PATH", Directory.GetCurrentDirectory());
        public static string streamingAssetsPath => Setting("UNITY_STREAMING_ASSETS_PATH", dataPath + "/StreamingAssets");
        public static string persistentDataPath => Setting("UNITY_PERSISTENT_DATA_PATH",
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config/unity3d/ConcertHall"));

        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    // Keeps its strings in a file under Application.persistentDataPath.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> prefs;
        static string loadedFrom;

        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Prefs
        {
            get
            {
                if (loadedFrom != File)
                {
                    loadedFrom = File;
                    prefs = System.IO.File.Exists(File)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                }
                return prefs;
            }
        }

        public static string GetString(string key) => Prefs.TryGetValue(key, out string v) ? v : "";
        public static void SetString(string key, string value) => Prefs[key] = value;
        public static void DeleteAll() => Prefs.Clear();

        /// <summary>
        /// Only Save writes the file; Unity also writes PlayerPrefs when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonConvert.SerializeObject(Prefs));
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Newtonsoft also fills public properties and dictionaries and reads top-level arrays,
        /// which Unity's JsonUtility does not.
        /// </summary>
        public static T FromJson<T>(string json) => JsonConvert.DeserializeObject<T>(json);
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    // Knows its size: read from the PNG header; anything else decodes as Unity's 8x8 placeholder.
    public class Texture2D : Texture
    {
        internal static Texture2D Load(byte[] data)
        {
            var t = new Texture2D { width = 8, height = 8 };
            if (data.Length >= 24 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                t.width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
                t.height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            }
            return t;
        }
    }

    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }

    // Fetches an address (WEB_SERVER applies) or reads a local file, in the background.
    public class WWW
    {
        readonly Task<Networking.Response> task;
        public string url { get; }
        public bool isDone => task.IsCompleted;
        public string error => task.Result.error;
        public byte[] bytes => task.Result.data;
        public Texture2D texture => Texture2D.Load(bytes);
        public void Dispose() { }

        public WWW(string url)
        {
            this.url = url;
            task = url.Contains("://") && !url.StartsWith("file://") && !url.StartsWith("jar:")
                ? Networking.Web.Fetch(url, System.Net.Http.HttpMethod.Get, null, null)
                : Task.Run(() => Networking.Web.ReadFile(url));
        }
    }
}
