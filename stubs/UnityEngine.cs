// Stand-in for the Unity engine, which can't run here: only the members that the game's scripts,
// the start (example/) and the tests call, and Engine.Frame, which plays the engine's frame loop.
// Colliders are circles; there is no rendering and no collision response.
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

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            // Unlike Unity, which copies the whole hierarchy and its field values, only the root's
            // components are copied here, shallowly, so children are not cloned and reference
            // fields stay shared with the original.
            var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
            foreach (var c in original.components.Where(c => c is not Transform))
            {
                var k = (Component)c.MemberwiseClone();
                k.gameObject = copy;
                copy.components.Add(k);
            }
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        public static void Destroy(GameObject obj)
        {
            // The object leaves the scene at once and the reference stays non-null here; Unity
            // destroys it at the end of the frame, after which the reference compares equal to
            // null.
            GameObject.scene.Remove(obj);
            obj.SetActive(false);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(string methodName)
        {
            Engine.Resume((IEnumerator)Engine.Find(this, methodName).Invoke(this, null));
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public readonly Transform transform;
        private bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
    }

    public class Transform : Component
    {
        private Vector3 local;
        private Transform parentTransform;
        private readonly List<Transform> children = new List<Transform>();
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            // World position is the parent's position plus the local offset; the parent's rotation
            // and scale are ignored, unlike in Unity.
            get => parentTransform == null ? local : parentTransform.position + local;
            set => local = parentTransform == null ? value : value - parentTransform.position;
        }

        // Keeps the world position, as the engine does.
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }

    public class Animator : Component
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    public class Rigidbody2D : Component
    {
        /// <summary>
        /// Only velocity exists here: no gravity or mass acts on the body, unlike a Unity
        /// Rigidbody2D, which falls under gravity by default.
        /// </summary>
        public Vector2 velocity;
    }

    // A circle around its object's position.
    public class Collider2D : Component
    {
        public float radius = 0.5f;
        public bool isTrigger;
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);

        public Vector2 normalized
        {
            get
            {
                var length = MathF.Sqrt(x * x + y * y);
                return length > 1e-5f ? new Vector2(x / length, y / length) : zero;
            }
        }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Mathf.Clamp(t, 0, 1);
        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity => new Quaternion { w = 1 };

        public static Quaternion AngleAxis(float angle, Vector3 axis)
        {
            var half = angle * MathF.PI / 360;
            var s = MathF.Sin(half);
            return new Quaternion { x = axis.x * s, y = axis.y * s, z = axis.z * s, w = MathF.Cos(half) };
        }
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
        public static float Abs(float f) => Math.Abs(f);
        public static float Atan(float f) => MathF.Atan(f);
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        /// <summary>
        /// An axis never set reads 0 and a set value comes back at once; Unity throws for an axis
        /// that is not set up and smooths keyboard axes over time.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
        public static void SetAxis(string axisName, float value) => axes[axisName] = value;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The host's frame loop.
    public static class Engine
    {
        private static double time;
        private static readonly List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)>();
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Only Start, Update and the contact messages are sent; Awake, OnEnable and the other
        /// messages Unity sends are never called here.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            time += deltaTime;
            var objects = GameObject.scene.ToList();
            var behaviours = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var b in behaviours.Where(b => !b.started && b.gameObject.activeInHierarchy))
            {
                b.started = true;
                Call(b, "Start");
            }
            var live = objects.Where(o => o.activeInHierarchy).ToList();
            foreach (var body in live.Select(o => o.GetComponent<Rigidbody2D>()).Where(b => b != null))
                body.transform.position += (Vector3)body.velocity * deltaTime;
            Contacts(live.SelectMany(o => o.components.OfType<Collider2D>()).ToList());
            foreach (var b in behaviours.Where(b => b.started))
                Call(b, "Update");
            foreach (var r in routines.Where(r => time >= r.until).ToList())
            {
                routines.Remove(r);
                Resume(r.routine);
            }
            SceneManagement.SceneManager.Apply();
        }

        private static void Contacts(List<Collider2D> colliders)
        {
            var now = new HashSet<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    Vector3 d = a.transform.position - b.transform.position;
                    if (a.gameObject != b.gameObject && MathF.Sqrt(d.x * d.x + d.y * d.y) < a.radius + b.radius)
                        now.Add((a, b));
                }
            // Unlike Unity, no exit or collision-stay message is sent, and a trigger contact needs
            // no Rigidbody2D on either object.
            foreach (var (a, b) in now)
            {
                bool first = !touching.Contains((a, b));
                if (a.isTrigger || b.isTrigger)
                {
                    if (first)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    Send(a.gameObject, "OnTriggerStay2D", b);
                    Send(b.gameObject, "OnTriggerStay2D", a);
                }
                else if (first)
                {
                    Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                    Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                }
            }
            touching = now;
        }

        private static void Send(GameObject target, string message, object argument)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                Call(b, message, argument);
        }

        internal static MethodInfo Find(MonoBehaviour b, string message) =>
            b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

        // A message goes only to a behaviour of an active object; an exception in it is logged and the
        // frame goes on, as in the engine.
        private static void Call(MonoBehaviour b, string message, params object[] arguments)
        {
            if (!b.gameObject.activeInHierarchy)
                return;
            try
            {
                Find(b, message)?.Invoke(b, arguments);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        internal static void Clear()
        {
            GameObject.scene.Clear();
            routines.Clear();
            touching.Clear();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        private static string active = "";
        private static string pending;

        public static void LoadScene(string sceneName) => pending = sceneName;
        public static Scene GetActiveScene() => new Scene { name = active };

        // At the end of the frame: the current scene's objects are gone and the named scene is active.
        internal static void Apply()
        {
            if (pending == null)
                return;
            Engine.Clear();
            active = pending;
            pending = null;
        }
    }
}
