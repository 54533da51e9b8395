// Stand-in for the Unity engine, not Unity itself: time, input, logging, saved prefs, resources, physics
// raycasts and the plain engine components (animator, audio, renderer, camera, particles) that the game's
// scripts call. Sound, rendering and devices are only written to the console.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float timeScale = 1;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)now; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float step)
        {
            frameCount++;
            deltaTime = step * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            frameCount = 0;
            timeScale = 1;
        }
    }

    public enum KeyCode { Escape = 27, Space = 32 }

    /// <summary>What the host presses holds for one frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<int> buttons = new HashSet<int>();

        public static Vector3 mousePosition { get; set; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
        public static bool GetMouseButtonDown(int button) { return buttons.Contains(button); }
        public static void PressKey(KeyCode key) { keys.Add(key); }
        public static void PressMouseButton(int button) { buttons.Add(button); }

        internal static void EndFrame()
        {
            keys.Clear();
            buttons.Clear();
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        /// <summary>
        /// Unlike Unity, which logs errors at error level to its own console, this stub writes them
        /// to standard output with an "Error: " prefix.
        /// </summary>
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Application
    {
        public static bool runInBackground;
        public static event Action quitting;
        /// <summary>
        /// Only raises the quitting event and returns; in a built player Unity's Quit also ends the
        /// application.
        /// </summary>
        public static void Quit() { quitting?.Invoke(); }
    }

    public static class Handheld
    {
        public static void Vibrate() { Debug.Log("(vibrate)"); }
    }

    /// <summary>Kept in the file that the host names, so a new launch finds them.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string[]> prefs = new Dictionary<string, string[]>();
        public static string path = "playerprefs.json";

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static int GetInt(string key, int defaultValue = 0) { return int.Parse(Get(key, "int", defaultValue.ToString())); }
        public static float GetFloat(string key, float defaultValue = 0) { return float.Parse(Get(key, "float", defaultValue.ToString("R", CultureInfo.InvariantCulture)), CultureInfo.InvariantCulture); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, "string", defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = new[] { "int", value.ToString() }; }
        public static void SetFloat(string key, float value) { prefs[key] = new[] { "float", value.ToString("R", CultureInfo.InvariantCulture) }; }
        public static void SetString(string key, string value) { prefs[key] = new[] { "string", value }; }
        public static void DeleteAll() { prefs.Clear(); }
        public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(prefs)); }

        internal static void Load()
        {
            prefs = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string[]>>(File.ReadAllText(path)) : new Dictionary<string, string[]>();
        }

        static string Get(string key, string type, string defaultValue)
        {
            return prefs.TryGetValue(key, out string[] entry) && entry[0] == type ? entry[1] : defaultValue;
        }
    }

    /// <summary>Reads the game's data: the JSON assets under Resources/ beside the build, one file each.</summary>
    public static class Resources
    {
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            if (!Directory.Exists(folder)) return new T[0];
            var options = new JsonSerializerOptions { IncludeFields = true };
            options.Converters.Add(new Placeholder<Sprite>(n => new Sprite { name = n }));
            options.Converters.Add(new Placeholder<GameObject>(Engine.Asset));
            return Directory.GetFiles(folder, "*.json").OrderBy(f => f, StringComparer.Ordinal).Select(f =>
            {
                T asset = JsonSerializer.Deserialize<T>(File.ReadAllText(f), options);
                asset.name = Path.GetFileNameWithoutExtension(f);
                return asset;
            }).ToArray();
        }

        /// <summary>Art is named in the data and stands in as a blank object of that name.</summary>
        class Placeholder<T> : JsonConverter<T>
        {
            readonly Func<string, T> make;
            public Placeholder(Func<string, T> make) { this.make = make; }
            public override T Read(ref Utf8JsonReader reader, Type type, JsonSerializerOptions options) { return make(reader.GetString()); }
            public override void Write(Utf8JsonWriter writer, T value, JsonSerializerOptions options) { throw new NotSupportedException(); }
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled box collider on an active object that the ray enters.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            // Only enabled BoxColliders are tested, each as an axis-aligned box from position,
            // center and size that ignores the transform's rotation and scale; Unity tests every
            // collider type and applies rotation and scale.
            foreach (BoxCollider box in Engine.All<BoxCollider>().Where(b => b.enabled))
            {
                Vector3 min = box.transform.position + box.center - box.size / 2, max = min + box.size;
                float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
                float[] lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) exit = -1;
                        continue;
                    }
                    float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { collider = box, point = ray.origin + ray.direction * enter };
                }
            }
            return hitInfo.collider;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    /// <summary>An active renderer counts as seen by the camera.</summary>
    public class Renderer : Component
    {
        internal bool visible;
        public bool enabled = true;
        public Material sharedMaterial;
    }

    public class MeshRenderer : Renderer { }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.TryGetValue(name, out Texture t) ? t : null; }
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }
    public class Mesh : Object { }
    public class AudioClip : Object { }

    public class Camera : Behaviour
    {
        public Color backgroundColor;
    }

    public enum FogMode { Linear = 1, Exponential = 2, ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode;
        public static Color fogColor, ambientSkyColor;
        public static float fogDensity, fogStartDistance, fogEndDistance;
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// Play and Stop are empty here, so nothing is emitted; in Unity they start and stop the
        /// system.
        /// </summary>
        public void Play() { }
        public void Stop() { }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }

    /// <summary>Writes what it plays to the console.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        float level = 1;
        public float volume { get { return level; } set { level = Mathf.Clamp01(value); } }
        public void Play() { Debug.Log("(sound) " + name + " plays " + clip); }
        /// <summary>
        /// volumeScale is ignored and the clip is only logged, whereas Unity plays the clip scaled
        /// by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) { Debug.Log("(sound) " + name + ": " + clip); }
    }

    public enum AnimatorCullingMode { AlwaysAnimate = 0, CullUpdateTransforms = 1, CullCompletely = 2 }

    /// <summary>Keeps the state played and its parameters; a state can carry events (time, function,
    /// int argument) that call that function on this object's scripts that long after the state is played.</summary>
    public class Animator : Behaviour
    {
        internal Dictionary<string, List<(float time, string function, int argument)>> events = new Dictionary<string, List<(float, string, int)>>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        float stateTime;
        int fired;

        /// <summary>
        /// Stored only and never read here, whereas Unity uses it to decide what to skip while the
        /// object is off screen.
        /// </summary>
        public AnimatorCullingMode cullingMode { get; set; }
        public string state { get; private set; }

        public void Play(string stateName)
        {
            state = stateName;
            stateTime = 0;
            fired = 0;
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        /// <summary>
        /// The trigger is stored as true and stays set until overwritten; Unity resets a trigger
        /// once a transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && (bool)v; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) ? (int)v : 0; }

        public void AddEvent(string stateName, float time, string function, int argument = 0)
        {
            if (!events.ContainsKey(stateName)) events[stateName] = new List<(float, string, int)>();
            events[stateName].Add((time, function, argument));
            events[stateName].Sort((a, b) => a.time.CompareTo(b.time));
        }

        void Update()
        {
            if (state == null || !events.TryGetValue(state, out var list)) return;
            stateTime += Time.deltaTime;
            while (fired < list.Count && list[fired].time <= stateTime + 1e-4f)
            {
                var e = list[fired++];
                gameObject.SendMessage(e.function, e.argument);
            }
        }
    }

    public class SerializeField : Attribute { }
    public class HideInInspector : Attribute { }

    public class CreateAssetMenu : Attribute
    {
        public string fileName, menuName;
    }
}
