// Stand-in for Unity's engine (UnityEngine, UnityEngine.SceneManagement, UnityEngine.EventSystems,
// UnityEngine.Networking): time, input, saved preferences, the application, the Android plug-in,
// scene loading and web requests. Not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }
        internal static float time { get; set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get { return 0.02f; } }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    // One pointer, a finger or the mouse, moved by the host between frames.
    public static class Input
    {
        static bool pressed, down, up;
        static float x, moved;

        internal static void Press(float at) { pressed = down = true; x = at; }
        internal static void Move(float to) { moved += to - x; x = to; }
        internal static void Release() { if (pressed) up = true; pressed = false; }
        internal static void EndFrame() { down = up = false; moved = 0; }

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static int touchCount { get { return pressed ? 1 : 0; } }
        public static Touch GetTouch(int index) { return new Touch { position = new Vector2(x, Screen.height / 4) }; }
        public static float GetAxis(string axisName) { return axisName == "Mouse X" ? moved : 0; }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // Web requests finish before SendWebRequest returns, so an operation is always done.
    public class AsyncOperation
    {
        public bool isDone { get { return true; } }
    }

    public enum SystemLanguage { English, Vietnamese }

    public enum RuntimePlatform { Android, IPhonePlayer, OSXPlayer }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
                return string.IsNullOrEmpty(path) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".game-data") : path;
            }
        }

        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }

        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        // There is no browser here: the link is printed.
        public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
    }

    // The game's Java plug-in is a device part: calls are printed, and typed calls answer default.
    public class AndroidJavaClass
    {
        readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public void CallStatic(string methodName, params object[] args)
        {
            Console.WriteLine("android: " + className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            CallStatic(methodName, args);
            return default(T);
        }
    }

    // One file under persistentDataPath, written at every Set; each value keeps its type.
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string loadedFrom;

        static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        static Dictionary<string, object> Values()
        {
            if (values != null && loadedFrom == File) return values;
            loadedFrom = File;
            values = new Dictionary<string, object>();
            if (!System.IO.File.Exists(File)) return values;
            foreach (JsonProperty p in JsonDocument.Parse(System.IO.File.ReadAllText(File)).RootElement.EnumerateObject())
            {
                JsonProperty typed = p.Value.EnumerateObject().First();
                values[p.Name] = typed.Name == "int" ? typed.Value.GetInt32() : typed.Name == "float" ? typed.Value.GetSingle() : (object)typed.Value.GetString();
            }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values.ToDictionary(p => p.Key,
                p => new Dictionary<string, object> { [p.Value is int ? "int" : p.Value is float ? "float" : "string"] = p.Value })));
        }

        static T Get<T>(string key, T defaultValue)
        {
            return Values().TryGetValue(key, out object value) && value is T typed ? typed : defaultValue;
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static int GetInt(string key) { return Get(key, 0); }
        public static string GetString(string key) { return Get(key, ""); }
        public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Loaded at the end of the frame by the builder that the host registered for the name.
        public static void LoadScene(string sceneName) { World.pendingScene = sceneName; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get { return FindObjectOfType<EventSystem>(); } }

        // The host presses UI buttons itself, so the pointer is never over one.
        public bool IsPointerOverGameObject() { return false; }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data;
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    // A real HTTP GET; GAME_SERVER, when set, takes the place of the URL's scheme, host and port.
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        string url;
        public bool isNetworkError, isHttpError;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            try
            {
                string server = Environment.GetEnvironmentVariable("GAME_SERVER");
                string target = string.IsNullOrEmpty(server) ? url : server.TrimEnd('/') + new Uri(url).PathAndQuery;
                HttpResponseMessage response = client.GetAsync(target).GetAwaiter().GetResult();
                isHttpError = (int)response.StatusCode >= 400;
                downloadHandler.data = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
            }
            catch (Exception)
            {
                isNetworkError = true;
            }
            return new UnityWebRequestAsyncOperation();
        }

        // Releases the handler, as Unity does; its data can't be read after this.
        public void Dispose() { downloadHandler = null; }
    }
}
