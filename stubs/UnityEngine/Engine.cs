// Stands in for the Unity engine: its objects, components and the frame loop that the host
// (the example or a test) drives in Unity's place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        internal bool destroyed;

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        /// <summary>A copy of a prefab in the scene; the prefabs here are blank.</summary>
        public static Object Instantiate(Object original) => new GameObject(original.name + "(Clone)");
    }

    public class GameObject : Object
    {
        /// <summary>The objects of the scene, for the host to look through.</summary>
        public static List<GameObject> all = new List<GameObject>();

        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            if (inScene) all.Add(this);
            this.transform = this.AddComponent<Transform>();
        }

        public bool activeInHierarchy => this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => this.activeSelf = value;

        public T AddComponent<T>() where T : Component, new()
        {
            // Unlike Unity, where AddComponent on an active object runs Awake at once, Awake and
            // Start here both wait for the next Engine.Frame.
            T c = new T { gameObject = this, name = this.name };
            this.components.Add(c);
            return c;
        }

        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        /// <summary>Calls the named method on every component that has it, as the engine's messages do.</summary>
        public void SendMessage(string methodName, object value)
        {
            // A component without the method is skipped silently, while Unity's SendMessage by
            // default logs an error when nothing receives it.
            foreach (Component c in this.components.ToArray()) c.Call(methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => this.gameObject.transform;

        public string tag => this.gameObject.tag;

        public T GetComponent<T>() => this.gameObject.GetComponent<T>();

        internal virtual void Tick() { }

        internal void Call(string methodName, object value = null)
        {
            MethodInfo m = this.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
        }
    }

    public class Transform : Component
    {
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = new Vector3(1f, 1f, 1f);

        public Transform root => this.parent == null ? this : this.parent.root;

        public Vector3 position
        {
            // This only adds the parent's position, where Unity also applies the parent's rotation
            // and scale.
            get => this.parent == null ? this.localPosition : this.parent.position + this.localPosition;
            set => this.localPosition = this.parent == null ? value : value - this.parent.position;
        }

        public Vector3 eulerAngles
        {
            get => this.parent == null ? this.localEulerAngles : this.parent.eulerAngles + this.localEulerAngles;
            set => this.localEulerAngles = this.parent == null ? value : value - this.parent.eulerAngles;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        private readonly List<IEnumerator> routines = new List<IEnumerator>();

        public void Invoke(string methodName, float time) => Engine.Later(time, () => this.Call(methodName));

        /// <summary>Runs the coroutine to its first yield now and on from there once a frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            if (routine.MoveNext()) this.routines.Add(routine);
        }

        internal override void Tick()
        {
            this.Call("Update");
            foreach (IEnumerator r in this.routines.ToArray())
            {
                if (!(r.Current is WWW www && !www.isDone) && !r.MoveNext()) this.routines.Remove(r);
            }
        }
    }

    /// <summary>The frame loop, driven by the host.</summary>
    public static class Engine
    {
        private const float frameTime = 1f / 60f;
        private static List<(float at, Action act)> later = new List<(float, Action)>();

        internal static void Later(float delay, Action act) => later.Add((Time.time + delay, act));

        public static void Frame()
        {
            Time.deltaTime = frameTime * Time.timeScale;
            Time.time += Time.deltaTime;
            foreach (var l in later.Where(l => l.at <= Time.time).ToList())
            {
                later.Remove(l);
                l.act();
            }
            List<Component> all = GameObject.all.Where(g => !g.destroyed).SelectMany(g => g.components).ToList();
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>().Where(m => !m.awoken).ToList())
            {
                m.awoken = true;
                m.Call("Awake");
            }
            foreach (MonoBehaviour m in all.OfType<MonoBehaviour>().Where(m => !m.started).ToList())
            {
                m.started = true;
                m.Call("Start");
            }
            // Every component ticks, inactive objects included, while Unity skips Update on
            // inactive objects.
            foreach (Component c in all) c.Tick();
            Input.down = Input.up = false;
        }

        /// <summary>Unloads the scene and forgets all state, as a fresh start of the game would.</summary>
        public static void Reset()
        {
            foreach (GameObject g in GameObject.all)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            GameObject.all.Clear();
            later.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
            PlayerPrefs.values.Clear();
            AudioListener.volume = 1f;
            Advertisements.Advertisement.Reset();
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Input
    {
        internal static bool down, up;
        public static Vector3 mousePosition;

        /// <summary>For the host: the mouse for the next frame.</summary>
        public static void Mouse(Vector3 position, bool press, bool release)
        {
            mousePosition = position;
            down = press;
            up = release;
        }

        /// <summary>
        /// The button number is ignored and any press counts, unlike Unity, which tells buttons
        /// apart.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;

        public static bool GetMouseButtonUp(int button) => up;
    }
}
