// Stand-in for UnityEngine's runtime services: Time, Screen, Input, Debug, Application, Resources,
// assets (TextAsset, Sprite, AudioClip), WWW and asset bundles, yield instructions, GUILayout and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Time
    {
        const float Step = 1f / 60f;
        public static float timeScale { get; set; } = 1;
        /// <summary>
        /// deltaTime is a fixed sixtieth of a second scaled by timeScale, whereas Unity measures
        /// the real length of each frame.
        /// </summary>
        public static float deltaTime => Step * timeScale;
        public static float unscaledDeltaTime => Step;
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        // Frames are simulated, so real time advances by one frame's step per frame.
        public static float realtimeSinceStartup => unscaledTime;
        public static int frameCount { get; private set; }

        internal static void Advance() { frameCount++; time += deltaTime; unscaledTime += Step; }
        internal static void Reset() { frameCount = 0; time = unscaledTime = 0; timeScale = 1; }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1920;
        public static int height { get; private set; } = 1080;
        /// <summary>
        /// The fullscreen flag is ignored and the new size applies at once, whereas Unity switches
        /// resolution only after the current frame ends.
        /// </summary>
        public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
    }

    public static class Input
    {
        public static Vector3 mousePosition { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void LogException(Exception e) =>
            Console.WriteLine($"Exception: {e.GetType().Name}: {e.Message}\n  {e.StackTrace?.Split('\n')[0].Trim()}");
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum SystemLanguage { English }

    public static class Application
    {
        /// <summary>
        /// Always reports LinuxPlayer, whatever machine the code runs on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.LinuxPlayer;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// Uses the PERSISTENT_DATA_PATH environment variable, or ./save when it is unset or empty,
        /// instead of Unity's per-platform folder.
        /// </summary>
        public static string persistentDataPath => Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") is string p && p != "" ? p : "./save";
        public static bool isLoadingLevel { get; internal set; }
        public static string loadedLevelName { get; internal set; } = string.Empty;

        public static AsyncOperation LoadLevelAsync(string name)
        {
            var op = new AsyncOperation();
            Engine.RequestScene(name, op);
            return op;
        }
        public static void LoadLevel(string name) => LoadLevelAsync(name);
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit() { Debug.Log("Application.Quit"); Engine.QuitRequested = true; }
    }

    public class YieldInstruction { }
    public sealed class Coroutine : YieldInstruction { internal bool done; }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    /// <summary>A coroutine waits on it while keepWaiting is true.</summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    /// <summary>A scene load that finishes on a later frame.</summary>
    public class AsyncOperation : CustomYieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; private set; }
        public override bool keepWaiting => !isDone;
        internal void Finish() { isDone = true; progress = 1; }
    }

    public static class Resources
    {
        const string Root = "Assets/Resources/";

        // Like a built game's resources, a text asset keeps what it held when first loaded, even
        // after its file is deleted; Engine.Reset starts a new build.
        internal static readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static Object Load(string path) => Load(path, null);
        public static Object Load(string path, Type type)
        {
            if (type == null || type == typeof(TextAsset))
            {
                if (!texts.ContainsKey(path))
                    foreach (var file in new[] { path + ".json", path + ".txt", path })
                        if (File.Exists(Root + file)) { texts[path] = File.ReadAllText(Root + file); Debug.Log("[resources] " + file); break; }
                if (texts.TryGetValue(path, out var text)) return new TextAsset(text) { name = Path.GetFileNameWithoutExtension(path) };
            }
            if ((type == null || type == typeof(Sprite)) && File.Exists(Root + path + ".png"))
                return Sprite.FromPng(Path.GetFileName(path), File.ReadAllBytes(Root + path + ".png"));
            if (type == null || type == typeof(GameObject)) return Engine.LoadPrefab(path);
            return null;
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; name = "TextAsset"; }
        public string text { get; }
    }

    public class Texture2D : Object { }

    public class Sprite : Object
    {
        /// <summary>A blank placeholder sprite; size in world units, pivot from 0 to 1.</summary>
        public Sprite(string name, Vector2 size, Vector2 pivot)
        {
            this.name = name;
            bounds = new Bounds(new Vector3((0.5f - pivot.x) * size.x, (0.5f - pivot.y) * size.y), new Vector3(size.x, size.y));
        }
        public Bounds bounds { get; }

        // A PNG's header holds its width and height; 100 pixels make one world unit, as in Unity's default.
        internal static Sprite FromPng(string name, byte[] png)
        {
            int W(int at) => png.Length < at + 4 ? 100 : (png[at] << 24) | (png[at + 1] << 16) | (png[at + 2] << 8) | png[at + 3];
            return new Sprite(name, new Vector2(W(16) / 100f, W(20) / 100f), new Vector2(0.5f, 0.5f));
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name) { this.name = name; }
    }

    public class AssetBundle : Object
    {
        readonly byte[] _data;
        internal AssetBundle(byte[] data) { _data = data; }
        // No bundle format can be read here: a downloaded bundle holds no loadable assets.
        public Object LoadAsset(string name, Type type) => null;
        /// <summary>
        /// Only Unload(true) marks the bundle destroyed; Unload(false) leaves it alive here,
        /// whereas Unity unloads the bundle itself either way.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) { destroyed = unloadAllLoadedObjects; }
    }

    /// <summary>A real HTTP GET that reports its error; done once the download ends. Dispose cancels it.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task<byte[]> _task;
        readonly System.Threading.CancellationTokenSource _cancel = new System.Threading.CancellationTokenSource();

        public WWW(string url)
        {
            this.url = url;
            _task = Client.GetByteArrayAsync(Engine.RewriteUrl(url), _cancel.Token);
        }
        public void Dispose() { _cancel.Cancel(); _cancel.Dispose(); }
        /// <summary>
        /// The version is ignored and nothing is cached, so every call starts a fresh download.
        /// </summary>
        public static WWW LoadFromCacheOrDownload(string url, int version) => new WWW(url);

        public string url { get; }
        public bool isDone => _task.IsCompleted;
        /// <summary>
        /// Progress jumps from 0 to 1 and reports no partial download.
        /// </summary>
        public float progress => isDone ? 1 : 0;
        public override bool keepWaiting => !isDone;
        public string error => !isDone || !_task.IsFaulted ? null : _task.Exception.GetBaseException().Message;
        public AssetBundle assetBundle => isDone && error == null ? new AssetBundle(_task.Result) : null;
    }

    public static class GUILayout
    {
        /// <summary>Draws a button in OnGUI; true on the frame the player clicks its label.</summary>
        public static bool Button(string text)
        {
            Engine.guiButtons.Add(text);
            if (Engine.pendingGuiClick != text) return false;
            Engine.pendingGuiClick = null;
            return true;
        }
    }

    public class UnityException : Exception { public UnityException(string message) : base(message) { } }
    public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public abstract class PropertyAttribute : Attribute { }
    public sealed class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
    public sealed class RangeAttribute : PropertyAttribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type m_Type0;
        public RequireComponent(Type type) { m_Type0 = type; }
    }
}
