// Stand-in for the Unity engine's runtime services that src/ calls: Time (a simulated clock the host
// advances), Debug, Application, PlayerPrefs (in memory, a JSON file on Save), Input, SystemInfo,
// Screen, QualitySettings, Random, Resources, ScriptableObject, the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1;
        public static float unscaledTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float timeSinceLevelLoad { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Console.WriteLine((type == LogType.Log ? "" : "[" + type + "] ") + text);
            Application.Raise(text, type);
        }

        public static void Log(object message) => Write(LogType.Log, message);
        /// <summary>
        /// The context object is ignored here, while Unity uses it to highlight that object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) => Write(LogType.Log, message);
        public static void LogWarning(object message) => Write(LogType.Warning, message);
        public static void LogWarning(object message, Object context) => Write(LogType.Warning, message);
        public static void LogError(object message) => Write(LogType.Error, message);
        public static void LogError(object message, Object context) => Write(LogType.Error, message);
        public static void LogException(Exception exception) => Write(LogType.Exception, exception);
        /// <summary>
        /// This draws nothing, while Unity draws the ray as a line in the editor's Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        /// <summary>True in a development build, as the host runs by default; false in a shipped one.</summary>
        public static bool isDebugBuild { get; set; } = true;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        /// <summary>
        /// Listeners always get an empty stack trace here, while Unity can pass the message's call
        /// stack as the second argument.
        /// </summary>
        internal static void Raise(string text, LogType type) => logMessageReceived?.Invoke(text, string.Empty, type);
        internal static void ResetState()
        {
            logMessageReceived = null;
            version = "1.0";
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        }

        public static string version { get; set; } = "1.0";
        public static string identifier { get; set; } = "com.example.drivinggame";
        /// <summary>Settable by the host to play offline.</summary>
        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>Sends OnApplicationQuit, saves PlayerPrefs and ends the host loop.</summary>
        public static void Quit()
        {
            if (UnityHost.QuitRequested) return;
            UnityHost.QuitRequested = true;
            Messages.Broadcast("OnApplicationQuit");
            PlayerPrefs.Save();
        }

        /// <summary>
        /// This only prints the address, while Unity opens it with the system's default handler.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static Store store;
        static Store S => store ?? (store = File.Exists(UnityHost.PrefsPath)
            ? JsonConvert.DeserializeObject<Store>(File.ReadAllText(UnityHost.PrefsPath)) : new Store());
        internal static void Unload() => store = null;

        static void Forget(string key) { S.ints.Remove(key); S.floats.Remove(key); S.strings.Remove(key); }

        public static int GetInt(string key, int defaultValue = 0) => S.ints.TryGetValue(key, out var v) ? v : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0) => S.floats.TryGetValue(key, out var v) ? v : defaultValue;
        public static string GetString(string key, string defaultValue = "") => S.strings.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetInt(string key, int value) { Forget(key); S.ints[key] = value; }
        public static void SetFloat(string key, float value) { Forget(key); S.floats[key] = value; }
        public static void SetString(string key, string value) { Forget(key); S.strings[key] = value; }
        public static void DeleteAll() => store = new Store();
        public static void Save() => File.WriteAllText(UnityHost.PrefsPath, JsonConvert.SerializeObject(S, Formatting.Indented));
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        /// <summary>True during the frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>There is no GPU: the graphics figures are plain settable values.</summary>
    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get; } = string.Concat(System.Security.Cryptography.SHA1.Create()
            .ComputeHash(System.Text.Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName)).Select(b => b.ToString("x2")));
        public static int processorCount => Environment.ProcessorCount;
        public static int graphicsShaderLevel { get; set; } = 50;
        public static int graphicsMemorySize { get; set; } = 1024;
        public static int graphicsPixelFillrate { get; set; } = -1;
    }

    public static class Screen
    {
        /// <summary>
        /// These are plain settable values here, while Unity's Screen.width and height are
        /// read-only and follow the window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class QualitySettings
    {
        public static string[] names { get; } = { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        /// <summary>The engine's level, set by the host: the game stores its own in Database.QualityLevel.</summary>
        public static int qualityLevel { get; set; } = 2;
        public static int GetQualityLevel() => qualityLevel;
    }

    public static class Random
    {
        static System.Random rng = new System.Random();
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>
        /// NextDouble stays below 1, so neither max nor a value of 1 is ever returned here, while
        /// Unity's float Range and value include both ends.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static float value => (float)rng.NextDouble();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.Fill(so, 0);
            return so;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }

    /// <summary>Prefabs the host registered, then files under UnityHost.ResourcesPath: text as a
    /// TextAsset, a ScriptableObject from its JSON file.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        public static Object Load(string path) => Load<Object>(path);

        public static T Load<T>(string path) where T : Object
        {
            if (prefabs.TryGetValue(path, out var prefab)) return prefab as T;
            if (loaded.TryGetValue((path, typeof(T)), out var cached)) return (T)cached;
            var file = Directory.Exists(UnityHost.ResourcesPath) ? Directory.GetFiles(UnityHost.ResourcesPath, "*", SearchOption.AllDirectories)
                .FirstOrDefault(f => Path.ChangeExtension(Path.GetRelativePath(UnityHost.ResourcesPath, f), null).Replace('\\', '/') == path) : null;
            if (file == null) return null;
            Object asset;
            if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
            {
                asset = ScriptableObject.CreateInstance(typeof(T));
                JsonConvert.PopulateObject(File.ReadAllText(file), asset);
            }
            else asset = new TextAsset(File.ReadAllText(file));
            asset.name = Path.GetFileNameWithoutExtension(file);
            loaded[(path, typeof(T))] = asset;
            return asset as T;
        }

        /// <summary>
        /// Only registered prefabs are searched here, not the files that Load reads, while Unity's
        /// LoadAll returns every asset of type T in the folder.
        /// </summary>
        public static T[] LoadAll<T>(string path) where T : Object =>
            prefabs.Where(p => p.Key.StartsWith(path + "/")).Select(p => p.Value as T).Where(x => x != null).ToArray();

        /// <summary>Every live object, inactive ones and assets included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object => World.All<T>(true).ToArray();
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)] public sealed class HideInInspector : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    /// <summary>
    /// These attributes drop their arguments, while Unity's keep them, for example as
    /// HeaderAttribute.header or RangeAttribute.min and max.
    /// </summary>
    public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public class SpaceAttribute : PropertyAttribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
    public class MultilineAttribute : PropertyAttribute { public MultilineAttribute() { } }
    public class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    public sealed class ContextMenu : Attribute { public ContextMenu(string itemName) { } }
    public class ContextMenuItemAttribute : PropertyAttribute { public ContextMenuItemAttribute(string name, string function) { } }
    public sealed class CreateAssetMenuAttribute : Attribute { }
    public sealed class ExecuteInEditMode : Attribute { }
    public class SelectionBaseAttribute : Attribute { }
}
