// Stand-in for Unity's runtime services (UnityEngine.CoreModule and friends): Time, Debug, Application,
// Screen, Input, Resources/TextAsset, WWW and the Android bridge (which fails off Android, as in the editor).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    /// <summary>Logs go to the console: plain for Log, prefixed for warnings, errors and exceptions.</summary>
    public static class Debug
    {
        public static void Log(object message) => Write(LogType.Log, message);
        public static void LogFormat(string format, params object[] args) => Write(LogType.Log, string.Format(format, args));
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogErrorFormat(string format, params object[] args) => Write(LogType.Error, string.Format(format, args));
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);
        /// <summary>Draws in the editor's scene view only; a headless run shows nothing.</summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0f) { }

        private static void Write(LogType type, object message, string stackTrace = null)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Exception ? "Exception: " : "Error: ";
            string condition = (message ?? "Null").ToString();
            Console.WriteLine(prefix + condition + (stackTrace == null ? "" : "\n" + stackTrace));
            Application.RaiseLog(condition, stackTrace, type);
        }
    }

    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11, LinuxEditor = 16 }

    public enum SystemLanguage { }

    /// <summary>Runs as the editor on Linux; paths come from the host (EngineDriver).</summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        /// <summary>Raised for every Debug message, after it is printed.</summary>
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stackTrace, LogType type) => logMessageReceived?.Invoke(condition, stackTrace ?? Environment.StackTrace, type);

        /// <summary>The host's folder; like Unity's, it exists once asked for.</summary>
        public static string persistentDataPath => Directory.CreateDirectory(EngineDriver.PersistentDataPath).FullName;
        public static string streamingAssetsPath => Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static RuntimePlatform platform => RuntimePlatform.LinuxEditor;
        /// <summary>No browser here: the address is printed.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public enum KeyCode { Escape = 27 }

    /// <summary>Keys come from EngineDriver.PressKey: down for the next frame only.</summary>
    public static class Input
    {
        internal static readonly HashSet<KeyCode> Pressed = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> Down = new HashSet<KeyCode>();

        public static bool GetKeyDown(KeyCode key) => Down.Contains(key);

        internal static void BeginFrame()
        {
            Down.Clear();
            Down.UnionWith(Pressed);
            Pressed.Clear();
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Text assets are read from EngineDriver.ResourcesPath (path + .json); art (sprites,
    /// skeleton data) is a blank placeholder named after the path's last part.</summary>
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            string name = path.Split('/').Last();
            if (typeof(T) == typeof(TextAsset))
            {
                string file = Path.Combine(EngineDriver.ResourcesPath, path + ".json");
                return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = name } as T : null;
            }
            Object asset = typeof(T) == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1), new Rect(), Vector2.zero) : (Object)Activator.CreateInstance(typeof(T), true);
            asset.name = name;
            return (T)asset;
        }
    }

    /// <summary>Loads local files (a path or file:// URL) at once; other URLs fail, nothing is fetched.</summary>
    public class WWW
    {
        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if ((!url.Contains("://") || url.StartsWith("file://")) && File.Exists(path)) bytes = File.ReadAllBytes(path);
        }
        public bool isDone => true;
        public byte[] bytes { get; } = new byte[0];
    }

    /// <summary>The Java bridge exists on Android devices only; elsewhere, as in the editor, it throws.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) =>
            throw new PlatformNotSupportedException("AndroidJavaObject " + className + ": Java classes exist on Android devices only");
        public T CallStatic<T>(string methodName) => throw new PlatformNotSupportedException("Android only");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
