// Stand-in for the Unity engine (not Unity's code): time, input, PlayerPrefs, Application and the
// components the game uses; most only keep their state, as nothing is drawn or heard here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time, deltaTime, unscaledDeltaTime, timeSinceLevelLoad;
        public static float timeScale = 1;
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = timeSinceLevelLoad = 0; timeScale = 1; }
        internal static void Advance(float frame)
        {
            unscaledDeltaTime = frame;
            deltaTime = frame * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;
        }
    }

    public enum KeyCode { Space, Mouse0 }

    public static class Input
    {
        /// <summary>A host tap counts as the mouse button and the space bar.</summary>
        public static bool GetKeyDown(KeyCode key) => Host.tapNow;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Kept in memory; the host may load them from and save them to a text file.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values = new Dictionary<string, object>();
        public static bool HasKey(string key) => key != null && values.ContainsKey(key);
        public static int GetInt(string key, int defaultValue = 0) => HasKey(key) && values[key] is int i ? i : defaultValue;
        public static string GetString(string key, string defaultValue = "") => HasKey(key) && values[key] is string s ? s : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetString(string key, string value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
        public static void Save() { }

        /// <summary>One key a line: name=i:123 or name=s:text.</summary>
        public static void LoadFile(string path)
        {
            values.Clear();
            if (!File.Exists(path)) return;
            foreach (var line in File.ReadAllLines(path))
            {
                int eq = line.LastIndexOf("=i:") >= 0 ? line.LastIndexOf("=i:") : line.LastIndexOf("=s:");
                if (eq < 0) continue;
                string key = line.Substring(0, eq), value = line.Substring(eq + 3);
                if (line[eq + 1] == 'i') values[key] = int.Parse(value, CultureInfo.InvariantCulture); else values[key] = value;
            }
        }
        public static void SaveFile(string path)
        {
            var lines = new List<string>();
            foreach (var kv in values) lines.Add(kv.Key + (kv.Value is int ? "=i:" : "=s:") + kv.Value);
            File.WriteAllLines(path, lines);
        }
    }

    public static class Application
    {
        public static void LoadLevel(int index) => Host.RequestLevel(index);
        public static void OpenURL(string url) => Console.WriteLine("[open] " + url);
    }

    public class Sprite : Object { }
    public class Material : Object { }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in Host.objects)
                    if (!go.destroyed && go.activeInHierarchy && go.tag == "MainCamera" && go.GetComponent<Camera>() is Camera c) return c;
                return null;
            }
        }
    }

    public class AudioListener : Behaviour { }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }
    public class SpriteRenderer : Renderer { public Sprite sprite; }
    public class MeshRenderer : Renderer { }
    public class TrailRenderer : Renderer { public float time; }

    /// <summary>State only; with a lifetime set it destroys its object once it has played, as a
    /// particle system whose stop action is Destroy.</summary>
    public class ParticleSystem : Behaviour
    {
        public float startSize, startRotation, lifetime;
        float age;
        void Update()
        {
            age += Time.deltaTime;
            if (lifetime > 0 && age >= lifetime) Destroy(gameObject);
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual bool Overlaps(Collider2D other) => false;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 center;
        public Vector2 size = new Vector2(1, 1);
        internal override bool Overlaps(Collider2D other)
        {
            if (!(other is BoxCollider2D b)) return false;
            Vector2 p = transform.position + (Vector3)center, q = b.transform.position + (Vector3)b.center;
            return Math.Abs(p.x - q.x) < (size.x + b.size.x) / 2 && Math.Abs(p.y - q.y) < (size.y + b.size.y) / 2;
        }
    }

    /// <summary>Stands in for a controller asset: the states listed play in turn from enable, each
    /// for its time; triggers and bools are kept.</summary>
    public class Animator : Behaviour
    {
        public string[] states = new string[0];
        public float[] times = new float[0];
        public List<string> triggers = new List<string>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        int state;
        float elapsed;

        void OnEnable() { state = 0; elapsed = 0; }
        void Update()
        {
            elapsed += Time.deltaTime;
            if (state < times.Length && elapsed >= times[state]) { state++; elapsed = 0; }
        }
        public void SetTrigger(string name) => triggers.Add(name);
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var b) && b;
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { name = states.Length == 0 ? "" : states[Math.Min(state, states.Length - 1)] };
    }

    public struct AnimatorStateInfo
    {
        internal string name;
        public bool IsName(string name) => this.name == name;
    }

    /// <summary>Editor-only drawing: nothing is drawn.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }
}
