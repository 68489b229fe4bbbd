// Stand-in for the Unity engine's components and services (UnityEngine): time, input, screen,
// prefs, camera, 2D physics, sound, renderers, particles and the immediate GUI, with the members
// that the game's scripts call. Sounds and opened addresses are printed; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => Engine.frame * Engine.DeltaTime;
        public static float deltaTime => Engine.DeltaTime;
        public static float unscaledDeltaTime => Engine.DeltaTime;
    }

    public static class Input
    {
        static bool held, down, up;

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount => 0;

        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>The host moves the pointer, pressed or not, for the next frame.</summary>
        public static void SetPointer(Vector3 position, bool pressed)
        {
            mousePosition = position;
            down = pressed && !held;
            up = !pressed && held;
            held = pressed;
        }

        internal static void EndFrame()
        {
            down = up = false;
        }

        internal static void Reset()
        {
            held = down = up = false;
            mousePosition = Vector3.zero;
        }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public static class Application
    {
        public static void OpenURL(string url)
        {
            Console.WriteLine("open " + url);
        }
    }

    /// <summary>In memory; with a file, loaded from it and written back on every change.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string file;

        public static void UseFile(string path)
        {
            values.Clear();
            file = path;
            if (path == null || !File.Exists(path)) return;
            foreach (var parts in File.ReadAllLines(path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
            {
                values[parts[0]] = parts[1] == "int" ? int.Parse(parts[2], CultureInfo.InvariantCulture) : (object)float.Parse(parts[2], CultureInfo.InvariantCulture);
            }
        }

        public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
        public static bool HasKey(string key) => values.ContainsKey(key);

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetFloat(string key, float value) => Set(key, value);

        public static void DeleteAll()
        {
            values.Clear();
            Write();
        }

        static void Set(string key, object value)
        {
            values[key] = value;
            Write();
        }

        static void Write()
        {
            if (file == null) return;
            File.WriteAllLines(file, values.Select(p => FormattableString.Invariant($"{p.Key}\t{(p.Value is int ? "int" : "float")}\t{p.Value:R}")));
        }
    }

    /// <summary>Orthographic: orthographicSize is half the view's height.</summary>
    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.ActiveObjects().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c && c.enabled);

        public Vector3 ScreenToViewportPoint(Vector3 position) => new Vector3(position.x / Screen.width, position.y / Screen.height, position.z);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3(c.x + (position.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                               c.y + (position.y / Screen.height - 0.5f) * 2 * orthographicSize, c.z + position.z);
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            var c = transform.position;
            return new Vector3((position.x - c.x) / (2 * orthographicSize * aspect) + 0.5f,
                               (position.y - c.y) / (2 * orthographicSize) + 0.5f, position.z - c.z);
        }
    }

    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static
    }

    public enum ForceMode2D
    {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float angularVelocity { get; set; }
        public RigidbodyType2D bodyType { get; set; }
        public bool simulated { get; set; } = true;
        public float mass { get; set; } = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force * ((mode == ForceMode2D.Impulse ? 1 : Time.deltaTime) / mass);
        }

        // Inertia 1; the torque is in radians, the angular velocity in degrees a second.
        public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
        {
            angularVelocity += torque * (float)(180 / Math.PI) * (mode == ForceMode2D.Impulse ? 1 : Time.deltaTime);
        }
    }

    /// <summary>Moves the simulated, dynamic bodies under gravity; contacts come from the host.</summary>
    internal static class Physics2D
    {
        internal static void Step()
        {
            float dt = Time.deltaTime;
            foreach (var rb in Engine.ActiveObjects().SelectMany(go => go.components).OfType<Rigidbody2D>().ToArray())
            {
                if (!rb.simulated || rb.bodyType != RigidbodyType2D.Dynamic) continue;
                rb.velocity += new Vector2(0, -9.81f * dt);
                rb.transform.position += (Vector3)(rb.velocity * dt);
                rb.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rb.transform.rotation.eulerAngles.z + rb.angularVelocity * dt));
            }
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point { get; set; }
    }

    public class Collision2D
    {
        public Transform transform { get; set; }
        public ContactPoint2D[] contacts { get; set; }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }

        public void Play()
        {
            Console.WriteLine("sound " + (clip ? clip.name : "(none)"));
        }

        public void Stop()
        {
        }
    }

    public class Animator : Behaviour
    {
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class TrailRenderer : Renderer
    {
    }

    public class Material
    {
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();

        public Vector2 mainTextureScale { get; set; }

        public void SetFloat(string name, float value) => floats[name] = value;
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[2];

        public Material material { get; set; } = new Material();
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;

        public void SetPosition(int index, Vector3 position) => positions[index] = position;
        public Vector3 GetPosition(int index) => positions[index];
    }

    /// <summary>Alive for a second after it starts playing (on becoming active, or Play).</summary>
    public class ParticleSystem : Component
    {
        const float Duration = 1;
        float startTime;

        public bool enableEmission { get; set; } = true;

        internal override void Enabled() => startTime = Time.time;

        public bool IsAlive(bool withChildren = true)
        {
            var systems = withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this };
            return systems.Any(s => Time.time < s.startTime + Duration);
        }

        public void Play(bool withChildren = true)
        {
            foreach (var s in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this }) s.startTime = Time.time;
        }
    }

    public enum TextAnchor
    {
        UpperLeft
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public TextAnchor alignment { get; set; }
        public int fontSize { get; set; }
        public GUIStyleState normal { get; } = new GUIStyleState();
    }

    public static class GUI
    {
        internal static readonly List<string> labels = new List<string>();

        /// <summary>The labels drawn in the last frame.</summary>
        public static IReadOnlyList<string> LastLabels => labels;

        public static void Label(Rect position, string text, GUIStyle style) => labels.Add(text);
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type, Type type2 = null)
        {
        }
    }
}
