// Stand-in for UnityEngine's value types, built-in components and services (not the engine): only
// the members that the game calls, working in the plainest way. Services print what they get.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero { get { return new Vector2(0, 0); } }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
        public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }
        public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        public Vector3 extents { get { return size * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Intersects(Bounds b)
        {
            return min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;
        }

        public Vector3 ClosestPoint(Vector3 p)
        {
            return new Vector3(Math.Clamp(p.x, min.x, max.x), Math.Clamp(p.y, min.y, max.y), Math.Clamp(p.z, min.z, max.z));
        }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1, 1); } }
        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a); }
    }

    public class HideInInspector : Attribute { }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float fixedDeltaTime = 0.02f;
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with a fixed 1, so every run draws the same sequence; Unity seeds its generator
        /// differently at each start.
        /// </summary>
        static readonly System.Random _random = new System.Random(1);
        /// <summary>
        /// NextDouble stays below 1, so max itself is never returned, unlike Unity, whose float
        /// Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (float)_random.NextDouble() * (max - min); }
        /// <summary>The upper bound is excluded.</summary>
        public static int Range(int min, int max) { return max <= min ? min : _random.Next(min, max); }
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public static class Gizmos
    {
        public static Color color;
        /// <summary>
        /// Draws nothing here; Unity draws the cube in the Scene view.
        /// </summary>
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>Kept in PlayerPrefs.txt in the working folder, written on every change.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> _values;
        static string Path { get { return System.IO.Path.Combine(Environment.CurrentDirectory, "PlayerPrefs.txt"); } }

        static Dictionary<string, object> Values
        {
            get
            {
                if (_values != null) return _values;
                _values = new Dictionary<string, object>();
                if (File.Exists(Path))
                    foreach (string[] p in File.ReadAllLines(Path).Select(l => l.Split('\t')).Where(p => p.Length == 3))
                        _values[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture)
                            : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                return _values;
            }
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Write();
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetFloat(string key, float value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static float GetFloat(string key, float defaultValue = 0) { return Values.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }

        static void Write()
        {
            File.WriteAllLines(Path, Values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "i" : kv.Value is float ? "f" : "s")
                + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>Not in Unity's API: the state's name, for the start's screen.</summary>
        public string name;
        public float normalizedTime;
        public bool IsName(string stateName) { return name == stateName; }
    }

    /// <summary>Every state is a half-second clip; normalizedTime grows with game time and speed.</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        AnimatorStateInfo _state;
        public void Play(string stateName) { Play(stateName, -1, 0); }
        public void Play(string stateName, int layer, float normalizedTime) { _state = new AnimatorStateInfo { name = stateName, normalizedTime = normalizedTime }; }
        /// <summary>An animator whose object is inactive has no state, as in the engine.</summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return gameObject.activeInHierarchy ? _state : default(AnimatorStateInfo); }
        /// <summary>
        /// Always false here, unlike Unity, which reports true while a transition between states
        /// runs.
        /// </summary>
        public bool IsInTransition(int layer) { return false; }
        internal void Advance(float deltaTime) { _state.normalizedTime += deltaTime * speed / 0.5f; }
    }

    public class AudioSource : Behaviour
    {
        float _volume = 1;
        public bool isPlaying { get; private set; }
        public float volume { get { return _volume; } set { _volume = Math.Clamp(value, 0f, 1f); } }
        /// <summary>
        /// Plays no sound, and isPlaying stays true until Pause or Stop; in Unity it turns false
        /// once a non-looping clip ends.
        /// </summary>
        public void Play() { isPlaying = true; }
        public void Pause() { isPlaying = false; }
        public void Stop() { isPlaying = false; }
    }

    public enum ForceMode2D { Force, Impulse }

    /// <summary>Moved on the fixed step by gravity and forces; it meets nothing but what it was told to
    /// rest on.</summary>
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float gravityScale = 1, mass = 1;
        internal Vector2 force;
        internal Collider2D restingOn;

        public void AddForce(Vector2 f, ForceMode2D mode = ForceMode2D.Force)
        {
            if (mode == ForceMode2D.Impulse) velocity = velocity + f * (1f / mass);
            else force = force + f;
        }

        /// <summary>Not in Unity's API: the body rests on the collider, as one placed on the ground in
        /// a scene does, until it moves up or either collider is turned off.</summary>
        public void RestOn(Collider2D collider)
        {
            restingOn = collider;
            velocity = new Vector2(velocity.x, 0);
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreCollision(Collider2D a, Collider2D b)
        {
            ignored.Add((a, b));
            ignored.Add((b, a));
        }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger;
        /// <summary>
        /// A collider that is not a box has empty bounds at its position here; Unity gives the
        /// shape's world extent.
        /// </summary>
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
        /// <summary>
        /// size is used as the world size, without the transform's scale or the offset that Unity
        /// applies.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.position, size); } }
    }

    public class Collision2D
    {
        public Collision2D(Collider2D collider, Vector2 point)
        {
            this.collider = collider;
            contacts = new[] { new ContactPoint2D { point = point } };
        }
        public Collider2D collider { get; }
        public GameObject gameObject { get { return collider.gameObject; } }
        public Transform transform { get { return collider.transform; } }
        public ContactPoint2D[] contacts { get; }
    }

    public struct ContactPoint2D
    {
        public Vector2 point;
    }

    public class Sprite : Object
    {
        /// <summary>
        /// rect and pivot are ignored; the sprite only takes the texture's name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture.name }; }
    }

    public class Texture2D : Object
    {
        public int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    /// <summary>A sprite of the given world size, centred on its transform.</summary>
    public class SpriteRenderer : Behaviour
    {
        public Vector2 size = new Vector2(1, 1);
        public int sortingOrder;
        public Bounds bounds { get { return new Bounds(transform.position, size); } }
        /// <summary>
        /// Only the main camera counts here, while Unity's isVisible is true when any camera, the
        /// Scene view's included, renders the sprite.
        /// </summary>
        public bool isVisible { get { return Camera.main != null && Camera.main.Sees(bounds); } }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5, aspect = 16f / 9f;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
        }

        internal bool Sees(Bounds b)
        {
            Vector3 p = transform.position;
            float halfWidth = orthographicSize * aspect;
            return b.max.x >= p.x - halfWidth && b.min.x <= p.x + halfWidth && b.max.y >= p.y - orthographicSize && b.min.y <= p.y + orthographicSize;
        }
    }

    /// <summary>The pointer; the start presses and releases it through Press and Release.</summary>
    public static class Input
    {
        static bool _down, _up;
        public static Vector3 mousePosition { get; private set; }
        /// <summary>
        /// Only button 0 can ever read as pressed here; Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }

        /// <summary>Not in Unity's API: presses the pointer at a screen point for the next frame.</summary>
        public static void Press(Vector3 at) { mousePosition = at; _down = true; }

        /// <summary>Not in Unity's API: releases the pointer at a screen point for the next frame.</summary>
        public static void Release(Vector3 at) { mousePosition = at; _up = true; }

        internal static void EndFrame() { _down = _up = false; }
    }

    /// <summary>The platform's game services: prints what it is asked.</summary>
    public static class Social
    {
        public class LocalUser
        {
            public void Authenticate(Action<bool> callback)
            {
                Console.WriteLine("[Social] Authenticate");
                // Always succeeds before the call returns; the platform's sign-in can fail and
                // answers later.
                callback(true);
            }
        }

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportProgress(string achievementId, double progress, Action<bool> callback)
        {
            Console.WriteLine("[Social] ReportProgress " + achievementId + " " + progress.ToString(CultureInfo.InvariantCulture));
            callback(true);
        }

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            Console.WriteLine("[Social] ReportScore " + score + " " + board);
            callback(true);
        }

        public static void ShowLeaderboardUI() { Console.WriteLine("[Social] ShowLeaderboardUI"); }
    }
}
