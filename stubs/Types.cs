// Stand-in of the rest of the Unity engine API the game's scripts call: maths, time, input,
// logging, PlayerPrefs (in memory), Application, Resources, WWW (a real HTTP GET), particles,
// rigidbodies, texts, sprites, the Android bridge and Unity Ads. Plain, not a renderer.
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => FormattableString.Invariant($"({x:0.###}, {y:0.###}, {z:0.###})");
    }

    /// <summary>Kept as Euler angles; Slerp turns each axis the short way.</summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => new Quaternion { eulerAngles = new Vector3(x, y, z) };

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            t = Math.Clamp(t, 0, 1);
            Vector3 from = a.eulerAngles, to = b.eulerAngles;
            return Euler(Turn(from.x, to.x, t), Turn(from.y, to.y, t), Turn(from.z, to.z, t));
        }

        static float Turn(float from, float to, float t)
        {
            float delta = ((to - from) % 360 + 540) % 360 - 180;
            return from + delta * t;
        }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
    }

    public static class Time
    {
        public static float time => (float)Engine.now;

        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, whereas Unity's float Range
        /// can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public enum KeyCode
    {
        Escape,
        K,
        R,
        S,
        Space
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.pressed.Contains(key.ToString());
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Print("" + message);

        public static void LogWarning(object message) => Engine.Print("Warning: " + message);

        public static void LogError(object message) => Engine.Print("Error: " + message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the life of the process; unlike Unity, nothing
        /// is written to disk.
        /// </summary>
        internal static System.Collections.Generic.Dictionary<string, object> store = new System.Collections.Generic.Dictionary<string, object>();

        public static bool HasKey(string key) => store.ContainsKey(key);

        public static int GetInt(string key, int defaultValue = 0) => store.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static string GetString(string key, string defaultValue = "") => store.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetInt(string key, int value) => store[key] = value;

        public static void SetString(string key, string value) => store[key] = value;
    }

    public static class Screen
    {
        public static bool fullScreen { get; set; }
    }

    public enum RuntimePlatform
    {
        Android
    }

    /// <summary>
    /// Empty here, while Unity's AsyncOperation reports isDone and progress.
    /// </summary>
    public class AsyncOperation
    {
    }

    public static class Application
    {
        /// <summary>
        /// Always Android in this stub, whatever the host, unlike Unity, which reports the platform
        /// it runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;

        public static string loadedLevelName => Engine.sceneName;

        public static void OpenURL(string url) => Engine.Print("[open] " + url);

        /// <summary>The scene loads at the end of the current frame.</summary>
        public static void LoadLevel(string name) => Engine.RequestLoad(name);

        public static AsyncOperation LoadLevelAsync(string name)
        {
            Engine.RequestLoad(name);
            return new AsyncOperation();
        }
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>A text file of that name, any extension, from the output folder's Resources/.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }

    public class Texture2D : Object
    {
    }

    /// <summary>A real HTTP GET, done in the constructor; http_proxy is honoured.</summary>
    public class WWW
    {
        static HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(5) };
        byte[] bytes;

        public string error { get; }

        public string text => bytes == null ? string.Empty : Encoding.UTF8.GetString(bytes);

        public Texture2D texture => new Texture2D();

        /// <summary>
        /// The request blocks here until it ends or the five-second timeout passes, while Unity's
        /// WWW starts the download and returns at once, to be yielded on or polled.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                HttpResponseMessage response = http.GetAsync(url).Result;
                bytes = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }
    }

    public class Coroutine
    {
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only flips isPlaying: no particles are emitted and withChildren is ignored.
        /// </summary>
        public void Play(bool withChildren = true) => isPlaying = true;

        public void Stop() => isPlaying = false;
    }

    public enum ForceMode
    {
        Impulse
    }

    /// <summary>Falls with gravity in the engine's loop; an impulse of unit mass sets its speed.</summary>
    public class Rigidbody : Component
    {
        internal Vector3 velocity;

        public void AddForce(float x, float y, float z, ForceMode mode)
        {
            velocity += new Vector3(x, y, z);
        }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Sprite : Object
    {
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    /// <summary>
    /// The bridge to the game's Android side: finds the C# class of that full name (the phone's
    /// stand-in) and calls its static method, chosen by name and argument count.
    /// </summary>
    public class AndroidJavaClass : IDisposable
    {
        Type type;

        public AndroidJavaClass(string className)
        {
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(className)).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) => CallStatic<object>(methodName, args);

        public T CallStatic<T>(string methodName, params object[] args)
        {
            MethodInfo m = type.GetMethods(BindingFlags.Public | BindingFlags.Static)
                .First(x => x.Name == methodName && x.GetParameters().Length == args.Length);
            try
            {
                return (T)m.Invoke(null, args);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        public void Dispose() => type = null;
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
        public Color color = Color.white;
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>Unity Ads stand-in: a video is ready once initialized; Show prints the placement.</summary>
    public static class Advertisement
    {
        public static bool isSupported => Application.platform == RuntimePlatform.Android;

        public static bool isInitialized { get; private set; }

        /// <summary>
        /// gameId and testMode are ignored and an ad counts as ready at once, while Unity Ads must
        /// still fetch an ad before IsReady turns true.
        /// </summary>
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;

        public static bool IsReady() => isInitialized;

        public static void Show(string placementId) => Engine.Print("[ads] Unity Ads video: " + placementId);
    }
}
