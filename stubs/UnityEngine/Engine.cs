// Stand-in for the Unity engine, which can't be had here: the maths, input, time, physics queries,
// audio, animation and settings that the game's scripts call. Nothing is drawn or heard.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z = 0)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public Vector3 normalized
        {
            get
            {
                float length = Distance(this, new Vector3());
                return length > 1e-5f ? this * (1 / length) : new Vector3();
            }
        }

        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }
    }

    public struct Quaternion
    {
        /// <summary>
        /// Identity here is the all-zero quaternion, unlike Unity, whose identity has w = 1.
        /// </summary>
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color white => new Color(1, 1, 1);
        public static Color green => new Color(0, 1, 0);
        public static Color black => new Color(0, 0, 0);
        public static Color red => new Color(1, 0, 0);
    }

    public static class Mathf
    {
        public const float Infinity = float.PositiveInfinity;
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
        /// <summary>
        /// The maximum is never returned in this stub, unlike Unity, whose float Range can return
        /// max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// Every frame lasts exactly the driver's fixed step here, unlike Unity, where deltaTime is
        /// the real time the last frame took.
        /// </summary>
        public static float deltaTime => Driver.step;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
    }

    public enum KeyCode { Mouse0, Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        public static Vector3 mousePosition;
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    /// <summary>Floats by key in a plain text file, one key=value line each.</summary>
    public static class PlayerPrefs
    {
        private static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "UnityEngineStandIn", "PlayerPrefs.txt");
        private static Dictionary<string, float> prefs;

        public static string path
        {
            get => file;
            set
            {
                file = value;
                prefs = null;
            }
        }

        private static Dictionary<string, float> Prefs => prefs ??= File.Exists(file)
            ? File.ReadAllLines(file).Select(l => l.Split('=', 2))
                .ToDictionary(p => p[0], p => float.Parse(p[1], CultureInfo.InvariantCulture))
            : new Dictionary<string, float>();

        public static bool HasKey(string key) => Prefs.ContainsKey(key);
        public static float GetFloat(string key) => Prefs.TryGetValue(key, out float value) ? value : 0;

        public static void SetFloat(string key, float value)
        {
            Prefs[key] = value;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllLines(file, Prefs.Select(p => p.Key + "=" + p.Value.ToString(CultureInfo.InvariantCulture)));
        }
    }

    public static class Application
    {
        public static void Quit() => Driver.quit = true;
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class HideInInspector : Attribute { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) => this.predicate = predicate;
    }

    public class Coroutine { }

    public class Camera : Behaviour
    {
        public static Camera main => Driver.objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .SelectMany(o => o.components.OfType<Camera>()).FirstOrDefault(c => c.enabled);

        // Screen units are world units here.
        public Vector3 ScreenToWorldPoint(Vector3 position) => new Vector3(position.x, position.y, transform.position.z);
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
    }

    /// <summary>Queries over the circle colliders of active objects, in x and y, triggers included.</summary>
    public static class Physics2D
    {
        public static Collider2D[] OverlapCircleAll(Vector2 point, float radius) =>
            Colliders(c => Gap(c, point, 0, 0) <= radius + c.radius);

        public static Collider2D OverlapCircle(Vector2 point, float radius) => OverlapCircleAll(point, radius).FirstOrDefault();

        /// <summary>
        /// The angle is ignored here, unlike Unity, which rotates the box.
        /// </summary>
        public static Collider2D OverlapBox(Vector2 point, Vector2 size, float angle) =>
            Colliders(c => Gap(c, point, size.x / 2, size.y / 2) <= c.radius).FirstOrDefault();

        // Distance from the collider's centre to the nearest point of a box around point.
        private static float Gap(CircleCollider2D c, Vector2 point, float halfWidth, float halfHeight)
        {
            Vector3 p = c.transform.position;
            float dx = Math.Max(Math.Abs(p.x - point.x) - halfWidth, 0), dy = Math.Max(Math.Abs(p.y - point.y) - halfHeight, 0);
            return (float)Math.Sqrt(dx * dx + dy * dy);
        }

        private static Collider2D[] Colliders(Func<CircleCollider2D, bool> meets) => Driver.objects.Where(o => o.activeInHierarchy)
            .SelectMany(o => o.components.OfType<CircleCollider2D>()).Where(meets).ToArray();
    }

    public class Animator : Behaviour
    {
        internal Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal HashSet<string> triggers = new HashSet<string>();

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
        /// <summary>
        /// Triggers stay set forever in this stub, unlike Unity, which resets a trigger once a
        /// transition uses it.
        /// </summary>
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Once playing, a source never stops here, unlike Unity, where playback ends with the clip
        /// or on Stop.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class SpriteRenderer : Component
    {
        public Color color = Color.white;
    }
}
