// Stand-in for the Unity engine's services and plain components: scenes, Resources, PlayerPrefs,
// Input (the phone's sensors, set by the player), Application, Time, Debug, SystemInfo, assets,
// renderers, audio sources, cameras, colliders and wind zones. Nothing is drawn or played: each
// part keeps its state only.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene activeScene = new Scene { name = "" };

        public static Scene GetActiveScene() { return activeScene; }
        public static void LoadScene(string sceneName) { EngineLoop.LoadScene(sceneName); }
    }
}

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor = 0,
        OSXPlayer = 1,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
        WebGLPlayer = 17,
    }

    public static class Application
    {
        public static int targetFrameRate = -1;

        /// <summary>Called when the player is asked to quit.</summary>
        public static event Action quitting;

        // The phone this stands in for.
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>
        /// Fixed at false here, as is HasProLicense below.
        /// </summary>
        public static bool isShowingSplashScreen { get { return false; } }
        public static bool HasProLicense() { return false; }
        /// <summary>
        /// Both paths point into the program's own folder, where Unity gives a per-application data
        /// folder on the device.
        /// </summary>
        public static string persistentDataPath { get { return AppDomain.CurrentDomain.BaseDirectory; } }
        public static string streamingAssetsPath { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StreamingAssets"); } }

        /// <summary>
        /// Saves PlayerPrefs and raises quitting, then returns so the program keeps running,
        /// whereas Unity's Quit ends the player.
        /// </summary>
        public static void Quit()
        {
            PlayerPrefs.Save();
            if (quitting != null) quitting();
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        static readonly Logger _logger = new Logger();

        public static Logger logger { get { return _logger; } }

        public static void Log(object message) { Write("", message); }
        /// <summary>
        /// The context argument is ignored, while Unity uses it to highlight the object in the
        /// editor.
        /// </summary>
        public static void Log(object message, Object context) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message) { Write("Error: ", message); }
        public static void LogException(Exception e) { Write("Exception: ", e); }

        static void Write(string kind, object message)
        {
            if (_logger.logEnabled) Console.Error.WriteLine(kind + message);
        }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Phone"; } }
        public static string operatingSystem { get { return "Android OS 7.0 / API-24"; } }
    }

    public class Gyroscope
    {
        public bool enabled;
        public Quaternion attitude { get; set; } = Quaternion.identity;
        public Vector3 userAcceleration { get; set; }
        public Vector3 gravity { get; set; }
        public Vector3 rotationRateUnbiased { get; set; }
    }

    /// <summary>The sensors and axes hold what the player (the device stand-in) sets.</summary>
    public static class Input
    {
        static readonly Gyroscope _gyro = new Gyroscope();
        static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        public static Vector3 acceleration { get; set; }
        public static Gyroscope gyro { get { return _gyro; } }
        /// <summary>
        /// An axis that was never set reads as 0 here, whereas Unity throws an ArgumentException
        /// for an axis not set up in its input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return _axes.TryGetValue(axisName, out v) ? v : 0f;
        }
        public static void SetAxis(string axisName, float value) { _axes[axisName] = value; }
    }

    /// <summary>Kept in memory; written to a file on Save and on Application.Quit, read at start.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> _values;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

        static Dictionary<string, string> Values
        {
            get
            {
                if (_values == null)
                {
                    _values = new Dictionary<string, string>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string line in File.ReadAllLines(FilePath))
                        {
                            int tab = line.IndexOf('\t');
                            if (tab > 0) _values[line.Substring(0, tab)] = line.Substring(tab + 1);
                        }
                    }
                }
                return _values;
            }
        }

        /// <summary>
        /// All types share one string table, so a key set by SetInt can be read with GetString or
        /// GetFloat, where Unity returns the default when the stored type differs.
        /// </summary>
        public static float GetFloat(string key, float defaultValue = 0f)
        {
            string v;
            return Values.TryGetValue(key, out v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : defaultValue;
        }
        public static int GetInt(string key, int defaultValue = 0)
        {
            string v;
            return Values.TryGetValue(key, out v) ? int.Parse(v) : defaultValue;
        }
        public static string GetString(string key, string defaultValue = "")
        {
            string v;
            return Values.TryGetValue(key, out v) ? v : defaultValue;
        }
        public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", System.Globalization.CultureInfo.InvariantCulture); }
        public static void SetInt(string key, int value) { Values[key] = value.ToString(); }
        public static void SetString(string key, string value) { Values[key] = value; }
        public static void DeleteAll() { Values.Clear(); }
        public static void Save()
        {
            File.WriteAllLines(FilePath, Values.Select(p => p.Key + "\t" + p.Value));
        }
    }

    /// <summary>Registered prefabs first, then the files under Resources/ beside the program.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> _cache = new Dictionary<string, Object>();

        static string Root { get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Resources"); } }

        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
        public static Object Load(string path, Type type)
        {
            GameObject prefab = EngineLoop.LoadPrefab(path);
            if (prefab != null)
            {
                return type.IsInstanceOfType(prefab) ? prefab : typeof(Component).IsAssignableFrom(type) ? prefab.GetComponent(type) : null;
            }
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (!Directory.Exists(dir)) return null;
            string name = Path.GetFileName(path);
            return Directory.GetFiles(dir).Where(f => Path.GetFileNameWithoutExtension(f) == name)
                .OrderBy(f => f, StringComparer.Ordinal).Select(f => FromFile(f, type)).FirstOrDefault(a => a != null);
        }

        public static Object[] LoadAll(string path) { return LoadAll(path, typeof(Object)); }
        public static T[] LoadAll<T>(string path) where T : Object { return LoadAll(path, typeof(T)).Cast<T>().ToArray(); }
        public static Object[] LoadAll(string path, Type type)
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new Object[0];
            return Directory.GetFiles(dir, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => FromFile(f, type)).Where(a => a != null).ToArray();
        }

        static Object FromFile(string file, Type type)
        {
            Type kind = type == typeof(Sprite) ? typeof(Sprite) : typeof(Object);
            string key = file + "|" + kind.Name;
            Object asset;
            if (!_cache.TryGetValue(key, out asset))
            {
                asset = EngineLoop.MakeAsset(Path.GetFileNameWithoutExtension(file), Path.GetExtension(file), File.ReadAllBytes(file), kind);
                _cache[key] = asset;
            }
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    // ---- assets ----

    public class TextAsset : Object
    {
        readonly byte[] _bytes;

        internal TextAsset(byte[] bytes) { _bytes = bytes; }

        public byte[] bytes { get { return _bytes; } }
        public string text { get { return Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF'); } }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds, read from a WAV header: data size over byte rate.</summary>
        public float length { get; internal set; }
    }
    public class RuntimeAnimatorController : Object { }
    public class Material : Object { }
    public class Mesh : Object { }
    public class PhysicMaterial : Object { }

    public enum TextureFormat
    {
        ARGB32 = 5,
        RGBA32 = 4,
        RGBA4444 = 13,
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear,
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
        public FilterMode filterMode { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>
        /// The format and mipChain arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        /// <summary>Reads a PNG's size from its header; the pixels are not kept.</summary>
        public bool LoadImage(byte[] data)
        {
            byte[] sig = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };
            if (data == null || data.Length < 24 || !sig.SequenceEqual(data.Take(8))) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        /// <summary>In pixels, as Unity gives it.</summary>
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            return new Sprite { texture = texture, rect = rect, pivot = Vector2.Scale(rect.size, pivot), pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    // ---- components that keep their state only ----

    public class AudioSource : Behaviour
    {
        [SerializeField] float m_Volume = 1f;

        public AudioClip clip;
        public bool loop;
        public float spatialBlend;
        float _startTime = float.MinValue;

        public bool isPlaying { get { return clip != null && (loop || Time.time - _startTime < clip.length); } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public void Play() { _startTime = Time.time; }
        public void Stop() { _startTime = float.MinValue; }
    }

    public class Animator : Behaviour
    {
        public RuntimeAnimatorController runtimeAnimatorController;
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;

        public Material sharedMaterial;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        /// <summary>
        /// Gives the shared material itself, where Unity's material getter makes and returns a
        /// per-renderer copy on first use.
        /// </summary>
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
    }

    public class SkinnedMeshRenderer : Renderer
    {
        [SerializeField] List<float> m_BlendShapeWeights = new List<float>();

        public Mesh sharedMesh;

        public void SetBlendShapeWeight(int index, float value)
        {
            while (m_BlendShapeWeights.Count <= index) m_BlendShapeWeights.Add(0f);
            m_BlendShapeWeights[index] = value;
        }
        public float GetBlendShapeWeight(int index) { return index < m_BlendShapeWeights.Count ? m_BlendShapeWeights[index] : 0f; }
        /// <summary>
        /// Counts the slots written so far, one past the highest index set, whereas Unity takes the
        /// count from the mesh.
        /// </summary>
        public int blendShapeCount { get { return m_BlendShapeWeights.Count; } }
    }

    public class Camera : Behaviour
    {
        public int cullingMask = -1;
    }

    public class Collider : Component
    {
        public PhysicMaterial material;
        public bool enabled = true;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        public Vector3 center;
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        public int direction = 1;
        public Vector3 center;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class TerrainData : Object
    {
        public Vector3 size = new Vector3(1000, 600, 1000);
    }

    public class TerrainCollider : Collider
    {
        public TerrainData terrainData = new TerrainData();
    }

    public enum WindZoneMode
    {
        Directional,
        Spherical,
    }

    public class WindZone : Component
    {
        public WindZoneMode mode;
        public float windMain = 1f;
        public float windTurbulence = 1f;
        public float windPulseFrequency = 0.5f;
        public float windPulseMagnitude = 0.5f;
        public float radius = 20f;
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public static class GUI
    {
        /// <summary>
        /// Returns value unchanged, so the toggle can never be flipped.
        /// </summary>
        public static bool Toggle(Rect position, bool value, string text) { return value; }
    }
}
