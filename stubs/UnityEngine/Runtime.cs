// Stand-in for the Unity engine's services (written for this project, not Unity's code): time,
// input, application, log, PlayerPrefs, Resources, assets, audio, camera, physics raycast, the
// 2D/3D renderers the game touches, and the Android device's activity indicator.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Services here mostly return fixed values or log an action instead of performing it, and take
    /// frame timing, input and paths from Engine, the environment and the working directory.
    /// </summary>
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        static bool mouseWas, mouseNow;
        static HashSet<KeyCode> keysWas = new HashSet<KeyCode>(), keysNow = new HashSet<KeyCode>();

        internal static void Reset() { mouseWas = mouseNow = false; keysWas.Clear(); keysNow.Clear(); }
        internal static void BeginFrame()
        {
            mouseWas = mouseNow; mouseNow = Engine.MouseButton;
            keysWas = keysNow; keysNow = new HashSet<KeyCode>(Engine.KeysHeld);
        }

        public static Vector3 mousePosition => Engine.MousePosition;
        /// <summary>
        /// Only button 0 is tracked; any other button always reads false, unlike Unity.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && mouseNow;
        public static bool GetMouseButtonDown(int button) => button == 0 && mouseNow && !mouseWas;
        public static bool GetKeyDown(KeyCode key) => keysNow.Contains(key) && !keysWas.Contains(key);
    }

    public enum RuntimePlatform { Android }
    public enum SystemLanguage { Danish, English, French, German, Italian, Russian, Swedish }

    public static class Application
    {
        static string _persistentDataPath;
        /// <summary>Setting: environment variable PERSISTENT_DATA_PATH, else ./PersistentData.</summary>
        public static string persistentDataPath
        {
            get => _persistentDataPath ??= Path.GetFullPath(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "PersistentData");
            internal set => _persistentDataPath = value == null ? null : Path.GetFullPath(value);
        }
        /// <summary>
        /// Platform, editor flag and system language are fixed, unlike Unity, which reports the
        /// real device.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isEditor => false;
        public static SystemLanguage systemLanguage => SystemLanguage.English;
        /// <summary>
        /// The URL is only logged, unlike Unity, which opens it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("[Device] open URL " + url);
    }

    public static class Debug
    {
        static readonly object sync = new object();
        public static bool isDebugBuild => false;

        static void Write(string level, object message, bool error)
        {
            lock (sync)
            {
                var line = level + message;
                Engine.Log.Add(line);
                if (error) Engine.ErrorCount++;
                Console.Error.WriteLine(line);
            }
        }
        public static void Log(object message) => Write("", message, false);
        public static void LogWarning(object message) => Write("Warning: ", message, false);
        public static void LogError(object message) => Write("Error: ", message, true);
        public static void LogException(Exception exception) => Write("Exception: ", exception, true);
    }

    /// <summary>Kept as JSON in PlayerPrefs.json in Application.persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static readonly object sync = new object();
        static Dictionary<string, string> values;
        static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Reload() { lock (sync) values = null; }
        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                    values = System.IO.File.Exists(File)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
                        : new Dictionary<string, string>();
                return values;
            }
        }
        static void Set(string key, string value)
        {
            lock (sync)
            {
                Values[key] = value;
                Directory.CreateDirectory(Application.persistentDataPath);
                // The file is rewritten on every SetString, unlike Unity, which writes on Save or
                // on quit.
                System.IO.File.WriteAllText(File, JsonSerializer.Serialize(Values));
            }
        }
        static string Get(string key) { lock (sync) return Values.TryGetValue(key, out var v) ? v : null; }

        public static void SetString(string key, string value) => Set(key, value);
        public static string GetString(string key, string defaultValue = "") => Get(key) ?? defaultValue;
    }

    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }
    public class Texture2D : Object { }
    public class Sprite : Object { }
    public class AudioClip : Object { }

    /// <summary>Loads from Assets/Resources under the working directory; prefabs come from the host's builders.</summary>
    public static class Resources
    {
        const string Root = "Assets/Resources";
        static Dictionary<string, Object> cache = new Dictionary<string, Object>();
        internal static void Clear() => cache = new Dictionary<string, Object>();

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path, Type type)
        {
            var key = type.Name + ":" + path;
            if (cache.TryGetValue(key, out var cached)) return cached;
            Object asset = null;
            if (type.IsAssignableFrom(typeof(GameObject))) asset = Engine.Prefab(path);
            if (asset == null && type.IsAssignableFrom(typeof(TextAsset)))
            {
                var file = new[] { ".txt", ".json" }.Select(e => Path.Combine(Root, path + e)).FirstOrDefault(System.IO.File.Exists);
                if (file != null) asset = new TextAsset { name = Path.GetFileNameWithoutExtension(file), text = System.IO.File.ReadAllText(file) };
            }
            if (asset == null && type == typeof(Sprite) && System.IO.File.Exists(Path.Combine(Root, path + ".png")))
                asset = new Sprite { name = Path.GetFileName(path) };
            if (asset == null && type.IsAssignableFrom(typeof(AudioClip)) && System.IO.File.Exists(Path.Combine(Root, path + ".wav")))
                asset = new AudioClip { name = Path.GetFileName(path) };
            if (asset != null) cache[key] = asset;
            return asset;
        }

        /// <summary>A folder of PNG files stands for an atlas: one sprite a file.</summary>
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var folder = Path.Combine(Root, path);
            // Only sprites load; any other type gives an empty array, unlike Unity.
            if (typeof(T) != typeof(Sprite) || !Directory.Exists(folder)) return new T[0];
            return Directory.GetFiles(folder, "*.png").OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).ToArray();
        }

    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        /// <summary>
        /// Play only logs the clip name and makes no sound.
        /// </summary>
        public void Play() => Debug.Log("[Audio] play " + (clip == null ? "(no clip)" : clip.name));
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera is used, unlike Unity, which looks for the camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled);
        /// <summary>Screen pixels map 1:1 to world x, y; the ray looks along +z.</summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(new Vector3(position.x, position.y, -100000), Vector3.forward);
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            float best = float.MaxValue;
            foreach (var box in Object.FindObjectsOfType<BoxCollider>())
            {
                if ((layerMask & (1 << box.gameObject.layer)) == 0) continue;
                var scale = box.transform.lossyScale;
                var center = box.transform.position;
                float halfW = Math.Abs(box.size.x * scale.x) / 2, halfH = Math.Abs(box.size.y * scale.y) / 2;
                float distance = center.z - ray.origin.z;
                // The hit test ignores the ray's direction, the box's depth and any rotation, and
                // measures the distance to the box centre, unlike Unity, which hits the collider's
                // surface and also fills point and distance.
                if (Math.Abs(ray.origin.x - center.x) > halfW || Math.Abs(ray.origin.y - center.y) > halfH) continue;
                if (distance < 0 || distance > maxDistance || distance >= best) continue;
                best = distance;
                hitInfo = new RaycastHit { collider = box };
            }
            return hitInfo.collider != null;
        }
    }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class ParticleSystem : Component
    {
        public bool loop = true;
        public float emissionRate = 10;
        public bool enableEmission = true;
        public float playbackSpeed = 1;
        /// <summary>
        /// Emit only logs and spawns no particles.
        /// </summary>
        public void Emit(int count) => Debug.Log("[Particles] " + name + " emits " + count);
    }

    public enum AndroidActivityIndicatorStyle { Small }

    /// <summary>The Android device's activity indicator: shown and hidden in the log.</summary>
    public static class Handheld
    {
        public static bool ActivityIndicatorShown { get; private set; }
        static AndroidActivityIndicatorStyle style;
        public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle value) => style = value;
        public static void StartActivityIndicator() { ActivityIndicatorShown = true; Debug.Log("[Device] activity indicator shown (" + style + ")"); }
        public static void StopActivityIndicator() { ActivityIndicatorShown = false; Debug.Log("[Device] activity indicator hidden"); }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal Engine.CoroutineState state;
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen-space overlay canvas: world x, y are screen pixels.</summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => new Vector2(worldPoint.x, worldPoint.y);
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            var scale = rect.lossyScale;
            var offset = screenPoint - (Vector2)rect.position;
            localPoint = new Vector2(scale.x == 0 ? 0 : offset.x / scale.x, scale.y == 0 ? 0 : offset.y / scale.y);
            return true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single }
    public struct Scene { public string name; }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the current frame through the host's builder for that name.</summary>
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => Engine.LoadScene(sceneName);
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
    }
}
