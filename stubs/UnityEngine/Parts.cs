// Stands in for the Unity engine: its value types, physics, sound, rendering, settings and
// services, each in its plainest working form.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y)
        {
            this.x = x;
            this.y = y;
        }

        public void Normalize()
        {
            float m = (float)Math.Sqrt(this.x * this.x + this.y * this.y);
            this = m > 1E-05f ? new Vector2(this.x / m, this.y / m) : new Vector2(0f, 0f);
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0f, 0f, 0f);

        public float magnitude => (float)Math.Sqrt(this.x * this.x + this.y * this.y + this.z * this.z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({this.x:0.##}, {this.y:0.##}, {this.z:0.##})";
    }

    /// <summary>Stands in for the physics engine: a push and a spin that die away every frame.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool useGravity;

        public void AddForce(Vector3 force) => this.velocity += force * 0.02f;

        public void AddTorque(Vector3 torque) => this.angularVelocity += torque * 0.02f;

        /// <summary>
        /// Unlike Unity's physics, no gravity and no collisions act here: useGravity is unused, and
        /// the body only drifts, slowing by 5% each frame.
        /// </summary>
        internal override void Tick()
        {
            this.transform.position += this.velocity * Time.deltaTime;
            this.transform.eulerAngles += this.angularVelocity * (57.29578f * Time.deltaTime);
            this.velocity *= 0.95f;
            this.angularVelocity *= 0.95f;
            if (this.velocity.magnitude < 0.05f)
            {
                this.velocity = this.angularVelocity = Vector3.zero;
            }
        }
    }

    public class Collider : Component { }

    public class Collision
    {
        public Transform transform;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true until Stop, while in Unity it turns false when the clip ends.
        /// </summary>
        public void Play() => this.isPlaying = true;

        public void Stop() => this.isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class Material : Object { }

    public class Sprite : Object { }

    public class Renderer : Component
    {
        private Material[] kept = new Material[0];

        public Material[] materials
        {
            get => (Material[])this.kept.Clone();
            set => this.kept = (Material[])value.Clone();
        }
    }

    public class HideInInspector : Attribute { }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the program ends, unlike Unity, which saves
        /// them.
        /// </summary>
        internal static Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";

        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Resources
    {
        /// <summary>The asset of that name in the Resources folder beside the program, or null.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources");
            return Directory.Exists(dir) && Directory.GetFiles(dir, path + ".*").Length > 0 ? new GameObject(path, false) : null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Application
    {
        /// <summary>Stands in for the browser: writes the address out.</summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }
}
