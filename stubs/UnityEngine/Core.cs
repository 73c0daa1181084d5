// Stand-in for Unity's runtime services: Time, Input, Screen, Application, SystemInfo, Debug,
// PlayerPrefs, Resources, JsonUtility, Handheld, coroutine yield instructions and assets.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale = 1f;
        public static float time { get { return Runtime.ScaledTime; } }
        public static float deltaTime { get { return Runtime.DeltaTime; } }
        public static float unscaledTime { get { return Runtime.UnscaledTime; } }
        public static float unscaledDeltaTime { get { return Runtime.FrameTime; } }
        public static float realtimeSinceStartup { get { return Runtime.UnscaledTime; } }
        public static float timeSinceLevelLoad { get { return Runtime.ScaledTime; } }
        public static int frameCount { get { return Runtime.Frame; } }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }
    public enum KeyCode { None = 0, Escape = 27, Space = 32, Return = 13, Menu = 319, Mouse0 = 323 }

    public static class Input
    {
        static readonly List<Touch> touches = new List<Touch>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        public static int touchCount { get { return touches.Count; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// This reads the released-keys set, so it is true on the frame a key is released rather
        /// than on the frame it is pressed, as in Unity.
        /// </summary>
        public static bool GetKeyDown(KeyCode key) { return keysUp.Contains(key); }
        /// <summary>
        /// Always false here, because the host can only release keys and no key is ever held. Unity
        /// reports a key that is held down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return false; }
        /// <summary>
        /// The button number is ignored and every button follows the first touch, whereas Unity
        /// reports each mouse button separately.
        /// </summary>
        public static bool GetMouseButton(int b) { return touches.Count > 0 && touches[0].phase != TouchPhase.Ended; }
        public static bool GetMouseButtonDown(int b) { return touches.Count > 0 && touches[0].phase == TouchPhase.Began; }
        public static bool GetMouseButtonUp(int b) { return touches.Count > 0 && touches[0].phase == TouchPhase.Ended; }
        public static Vector3 mousePosition { get { return touches.Count > 0 ? (Vector3)touches[0].position : Vector3.zero; } }

        internal static void Reset() { touches.Clear(); keysUp.Clear(); }

        /// <summary>The host's fingers: a new finger begins, a finger that moved is Moved.</summary>
        public static void SetTouches(params Vector2[] positions)
        {
            for (int i = 0; i < positions.Length; i++)
            {
                if (i < touches.Count && touches[i].phase != TouchPhase.Ended)
                {
                    var t = touches[i];
                    t.deltaPosition = positions[i] - t.position;
                    t.phase = t.deltaPosition == Vector2.zero ? TouchPhase.Stationary : TouchPhase.Moved;
                    t.position = positions[i];
                    touches[i] = t;
                }
                else
                {
                    var t = new Touch { fingerId = i, position = positions[i], phase = TouchPhase.Began };
                    if (i < touches.Count) touches[i] = t; else touches.Add(t);
                }
            }
            while (touches.Count > positions.Length) touches.RemoveAt(touches.Count - 1);
        }
        /// <summary>Lifts every finger: Ended for one frame, then gone.</summary>
        public static void EndTouches()
        {
            for (int i = 0; i < touches.Count; i++) { var t = touches[i]; t.phase = TouchPhase.Ended; touches[i] = t; }
        }
        public static void ReleaseKey(KeyCode key) { keysUp.Add(key); }

        internal static void EndFrame()
        {
            keysUp.Clear();
            touches.RemoveAll(t => t.phase == TouchPhase.Ended);
            for (int i = 0; i < touches.Count; i++)
            {
                var t = touches[i];
                t.phase = TouchPhase.Stationary; t.deltaPosition = Vector2.zero;
                touches[i] = t;
            }
        }
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
        public static float dpi = 320;
        public static int sleepTimeout { get; set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void RaiseLog(string condition, string stack, LogType type) { logMessageReceived?.Invoke(condition, stack, type); }

        public static string persistentDataPath { get { return Runtime.DataPath; } }
        public static string temporaryCachePath { get { return Path.Combine(Runtime.DataPath, "cache"); } }
        public static string streamingAssetsPath { get { return Path.Combine(Runtime.ContentPath, "StreamingAssets"); } }
        public static string dataPath { get { return Runtime.ContentPath; } }
        /// <summary>
        /// A fixed string here, not the project's version as in Unity.
        /// </summary>
        public static string version { get { return "1.0.0"; } }
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return false; } }
        /// <summary>
        /// Always Android here, and isEditor is always false, whatever machine runs the program. In
        /// Unity both follow the actual player.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; }
        public static bool runInBackground { get; set; }
        public static void OpenURL(string url) { Runtime.Log("[OpenURL] " + url); }
        public static void Quit() { Runtime.Log("[Quit]"); Runtime.QuitRequested = true; }
    }

    public static class SystemInfo
    {
        public static string operatingSystem { get { return Runtime.OperatingSystem; } }
        /// <summary>
        /// Fixed values here, unlike Unity, which reads them from the device.
        /// </summary>
        public static string deviceModel { get { return "StandIn Phone"; } }
        public static string deviceUniqueIdentifier { get { return "0000"; } }
        public static int systemMemorySize { get { return 4096; } }
    }

    public static class Handheld
    {
        public static void StartActivityIndicator() { }
        public static void StopActivityIndicator() { }
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
        public static void Vibrate() { }
    }
    public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0, InversedLarge = 1, Small = 2, InversedSmall = 3 }

    public interface ILogHandler
    {
        void LogFormat(LogType logType, Object context, string format, params object[] args);
        void LogException(Exception exception, Object context);
    }

    public static class Debug
    {
        static void Write(LogType type, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Runtime.Log(type == LogType.Log ? text : type + ": " + text);
            // Unlike Unity, error and exception texts are also collected in Runtime.Errors.
            if (type == LogType.Error || type == LogType.Exception) Runtime.Errors.Add(text);
            // logMessageReceived always gets an empty stack trace in this stub.
            Application.RaiseLog(text, "", type);
        }
        public static void Log(object message) { Write(LogType.Log, message); }
        public static void Log(object message, Object context) { Write(LogType.Log, message); }
        public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
        public static void LogWarning(object message) { Write(LogType.Warning, message); }
        public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
        public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
        public static void LogError(object message) { Write(LogType.Error, message); }
        public static void LogError(object message, Object context) { Write(LogType.Error, message); }
        public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
        public static void LogException(Exception e) { Write(LogType.Exception, e == null ? "Null" : e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        public static void LogException(Exception e, Object context) { LogException(e); }
        public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
        public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
        public static bool isDebugBuild { get { return true; } }
    }

    /// <summary>Kept in a JSON file under persistentDataPath, written on Save and at quit.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;
        static string FilePath { get { return Path.Combine(Runtime.DataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(FilePath)) : new Dictionary<string, object>();
                return values;
            }
        }
        internal static void Reset() { values = null; }
        public static void SetInt(string key, int value) { Values[key] = (long)value; }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is long l ? (int)l : defaultValue; }
        public static void SetFloat(string key, float value) { Values[key] = (double)value; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out var v) && v is double d ? (float)d : defaultValue; }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v is string s ? s : defaultValue; }
        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteKey(string key) { Values.Remove(key); }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            Directory.CreateDirectory(Runtime.DataPath);
            File.WriteAllText(FilePath, JsonConvert.SerializeObject(Values));
        }
    }

    // ---------------------------------------------------------------- assets
    public class TextAsset : Object
    {
        public string text { get; internal set; }
        public byte[] bytes { get; internal set; }
        public TextAsset() { }
        public TextAsset(string text) { this.text = text; bytes = System.Text.Encoding.UTF8.GetBytes(text); }
        public override string ToString() { return text; }
    }
    public class Texture : Object { public int width, height; }
    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
        /// <summary>
        /// Copies nothing in this stub, whereas Unity reads screen pixels into the texture.
        /// EncodeToPNG gives a blank image either way.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
        /// <summary>A blank picture: an 8-bit grey PNG of the texture's size.</summary>
        public byte[] EncodeToPNG() { return Png.Blank(width, height); }
    }
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public class Sprite : Object
    {
        public Texture2D texture { get; set; }
        public Rect rect { get; set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = "sprite" }; }
    }
    public class Material : Object { public Color color = Color.white; }
    public class Font : Object { }
    public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }

    public static class Resources
    {
        static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Reset() { cache.Clear(); }
        static string Root { get { return Path.Combine(Runtime.ContentPath, "Resources"); } }

        static TextAsset LoadText(string path)
        {
            foreach (var ext in new[] { ".json", ".txt", ".bytes" })
            {
                string file = Path.Combine(Root, path + ext);
                if (File.Exists(file))
                {
                    var bytes = File.ReadAllBytes(file);
                    return new TextAsset { name = Path.GetFileName(path), bytes = bytes, text = System.Text.Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF') };
                }
            }
            return null;
        }

        static GameObject LoadPrefab(string path)
        {
            if (cache.TryGetValue("prefab:" + path, out var o)) return (GameObject)o;
            if (Runtime.PrefabBuilder == null) return null;
            var go = new GameObject(Path.GetFileName(path), true) { autoChildren = true };
            Runtime.PrefabBuilder(path, go);
            if (go.destroyed) return null;
            cache["prefab:" + path] = go;
            return go;
        }

        public static Object Load(string path, Type type)
        {
            if (type == typeof(TextAsset)) return LoadText(path);
            if (type == typeof(GameObject)) return LoadPrefab(path);
            // Sprites, clips, materials and fonts are made up from the path even when no such file
            // exists, so these loads never give null. Unity returns null for a missing asset. A
            // clip is 44100 mono samples at 44100 Hz, so its length is 1 second.
            if (type == typeof(Sprite)) return new Sprite { name = path };
            if (type == typeof(AudioClip)) return AudioClip.Create(path, 44100, 1, 44100, false);
            if (type == typeof(Material)) return new Material { name = path };
            if (type == typeof(Font)) return new Font { name = path };
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                var text = LoadText(path);
                if (text == null) return null;
                var so = ScriptableObject.CreateInstance(type);
                JsonUtility.FromJsonOverwrite(text.text, so);
                so.name = Path.GetFileName(path);
                return so;
            }
            // Any other type falls back to the untyped load, which ignores the requested type.
            // Load<T> may then throw on its cast where Unity would give null.
            return Load(path);
        }
        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path) { return (Object)LoadText(path) ?? LoadPrefab(path); }
        /// <summary>
        /// The load runs at once and the request comes back already done, and its completed event
        /// is never raised. Unity loads in the background and raises completed when it finishes.
        /// </summary>
        public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type), isDone = true, progress = 1 }; }
        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        /// <summary>
        /// Does nothing here, while Unity unloads the asset from memory.
        /// </summary>
        public static void UnloadAsset(Object asset) { }
        /// <summary>
        /// Frees nothing, and the operation comes back already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1 }; }
    }

    /// <summary>Unity's rules: public and [SerializeField] fields, properties ignored, compact output in declaration order.</summary>
    public static class JsonUtility
    {
        class UnityRules : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type objectType)
            {
                var list = new List<MemberInfo>();
                var chain = new List<Type>();
                for (Type t = objectType; t != null && t != typeof(object) && t != typeof(Object); t = t.BaseType) chain.Insert(0, t);
                foreach (var t in chain)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Serializable(f.FieldType))
                            list.Add(f);
                return list;
            }
            static bool Serializable(Type t)
            {
                if (t.IsArray) return Serializable(t.GetElementType());
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
                return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false);
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                var p = base.CreateProperty(member, ms);
                p.Readable = true; p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            ContractResolver = new UnityRules(),
            Formatting = Formatting.None,
            FloatFormatHandling = FloatFormatHandling.DefaultValue,
            ObjectCreationHandling = ObjectCreationHandling.Replace,
        };
        public static string ToJson(object obj) { return ToJson(obj, false); }
        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            var s = new JsonSerializerSettings { ContractResolver = settings.ContractResolver, Formatting = prettyPrint ? Formatting.Indented : Formatting.None };
            return JsonConvert.SerializeObject(obj, s);
        }
        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }
        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            return JsonConvert.DeserializeObject(json, type, settings);
        }
        public static void FromJsonOverwrite(string json, object target) { JsonConvert.PopulateObject(json, target, settings); }
    }

    // ---------------------------------------------------------------- coroutines
    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour Owner;
        internal IEnumerator Root;
        internal string MethodName;
        internal readonly Stack<IEnumerator> Stack = new Stack<IEnumerator>();
        internal object Wait;
        internal int WaitFrame;
        internal float ResumeAt;
        internal bool Done;
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        /// <summary>
        /// Reports no wait at once and ignores waitTime, while Unity keeps waiting for that many
        /// real seconds.
        /// </summary>
        public override bool keepWaiting { get { return false; } }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }
    public class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        internal string sceneName;
        internal bool additive;
        public event Action<AsyncOperation> completed;
        internal void InvokeCompleted() { completed?.Invoke(this); }
    }
    public class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }

    /// <summary>Reads a local file or file:// URL at once; no network.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        public string url { get; private set; }
        public byte[] bytes { get; private set; }
        public string error { get; private set; }
        public bool isDone { get { return true; } }
        public float progress { get { return 1; } }
        public string text { get { return bytes == null ? "" : System.Text.Encoding.UTF8.GetString(bytes); } }
        public WWW(string url)
        {
            this.url = url;
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            if (File.Exists(path)) bytes = File.ReadAllBytes(path); else error = "Cannot reach " + url;
        }
        public override bool keepWaiting { get { return false; } }
        public void Dispose() { }
    }
}

namespace StandIn
{
    /// <summary>Writes a blank grey PNG, for screen captures.</summary>
    public static class Png
    {
        public static byte[] Blank(int width, int height)
        {
            var raw = new MemoryStream();
            for (int y = 0; y < height; y++) { raw.WriteByte(0); raw.Write(Enumerable.Repeat((byte)200, width).ToArray(), 0, width); }
            var z = new MemoryStream();
            using (var zs = new System.IO.Compression.ZLibStream(z, System.IO.Compression.CompressionLevel.Fastest, true)) raw.WriteTo(zs);
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var ihdr = new MemoryStream();
            WriteInt(ihdr, width); WriteInt(ihdr, height); ihdr.Write(new byte[] { 8, 0, 0, 0, 0 }, 0, 5);
            Chunk(png, "IHDR", ihdr.ToArray()); Chunk(png, "IDAT", z.ToArray()); Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteInt(Stream s, int v) { s.Write(new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }, 0, 4); }
        static uint Crc(byte[] data)
        {
            uint c = 0xFFFFFFFF;
            foreach (byte b in data) { c ^= b; for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1; }
            return ~c;
        }
        static void Chunk(Stream s, string type, byte[] data)
        {
            WriteInt(s, data.Length);
            var td = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            s.Write(td, 0, td.Length);
            WriteInt(s, (int)Crc(td));
        }
    }
}

namespace UnityEngine
{
    /// <summary>Hands log calls to its ILogHandler while enabled and at or above the filter.</summary>
    public class Logger
    {
        public ILogHandler logHandler { get; set; }
        public bool logEnabled { get; set; } = true;
        public LogType filterLogType { get; set; } = LogType.Log;
        public Logger(ILogHandler logHandler) { this.logHandler = logHandler; }
        public bool IsLogTypeAllowed(LogType logType) { return logEnabled && (logType == LogType.Exception || logType <= filterLogType); }
        public void Log(LogType logType, object message) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, "{0}", message); }
        public void Log(object message) { Log(LogType.Log, message); }
        public void Log(string tag, object message) { Log(LogType.Log, tag + ": " + message); }
        public void LogWarning(string tag, object message) { Log(LogType.Warning, tag + ": " + message); }
        public void LogError(string tag, object message) { Log(LogType.Error, tag + ": " + message); }
        public void LogFormat(LogType logType, string format, params object[] args) { if (IsLogTypeAllowed(logType)) logHandler.LogFormat(logType, null, format, args); }
        public void LogException(Exception exception) { if (logEnabled) logHandler.LogException(exception, null); }
    }
}
