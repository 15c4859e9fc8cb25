// Stand-in for the Unity engine (namespace UnityEngine), which no registry serves. It holds only
// the members that the game's scripts and the example host call: objects and components in a
// transform hierarchy, the maths they use, input, a fixed-step clock, PlayerPrefs in a file,
// and the frame loop (EngineLoop) that calls the scripts as the Unity player does. It renders
// nothing and moves nothing by physics; colliders only report when they begin to overlap.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using NQ = System.Numerics.Quaternion;
using NV = System.Numerics.Vector3;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);

        public static float Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;
        public static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 Scale(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);

        /// <summary>The unsigned angle in degrees; 0 when either vector is zero, as in Unity.</summary>
        public static float Angle(Vector3 from, Vector3 to)
        {
            float lengths = from.magnitude * to.magnitude;
            if (lengths < 1e-15f)
                return 0;
            return MathF.Acos(Math.Clamp(Dot(from, to) / lengths, -1f, 1f)) * Mathf.Rad2Deg;
        }

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        internal NV n => new NV(x, y, z);
        internal static Vector3 of(NV v) => new Vector3(v.X, v.Y, v.Z);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    public struct Bounds
    {
        public Vector3 center, size;

        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }

        public Vector3 extents => size / 2;
        public Vector3 min => center - extents;
        public Vector3 max => center + extents;

        public bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        internal bool Intersects(Bounds b) =>
            min.x <= b.max.x && max.x >= b.min.x && min.y <= b.max.y && max.y >= b.min.y && min.z <= b.max.z && max.z >= b.min.z;

        public override string ToString() => "Center: " + center + ", Extents: " + extents;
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

        public static Color black => new Color(0, 0, 0);
        public static Color green => new Color(0, 1, 0);

        /// <summary>
        /// Compares each channel exactly, while Unity's Color equality also treats colours within a
        /// very small distance of each other as equal.
        /// </summary>
        public static bool operator ==(Color c, Color d) => c.r == d.r && c.g == d.g && c.b == d.b && c.a == d.a;
        public static bool operator !=(Color c, Color d) => !(c == d);
        public override bool Equals(object o) => o is Color c && c == this;
        public override int GetHashCode() => HashCode.Combine(r, g, b, a);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
    }

    public class Object
    {
        public virtual string name { get; set; }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        private readonly List<Component> components = new List<Component>();

        public string tag = "Untagged";
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            all.Add(this);
            transform = AddComponent<Transform>();
        }

        /// <summary>
        /// This only sets the flag; Unity also sends OnEnable or OnDisable to the object's
        /// components, which this stub never does.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            // Unity calls Awake on a new component of an active object at once; here Awake waits
            // for the next EngineLoop.Frame.
            T component = new T();
            component.gameObject = this;
            components.Add(component);
            EngineLoop.components.Add(component);
            return component;
        }

        /// <summary>Calls the method on each component that has it, with value where it takes one.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!receive(methodName, value))
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal bool receive(string methodName, object value) => EngineLoop.Send(components, methodName, value);

        /// <summary>An active object by a '/' path from a root object, or null.</summary>
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            // A name without '/' matches only root objects here, whereas Unity searches every
            // active object in the scene.
            foreach (GameObject root in all.Where(o => o.transform.parent == null && o.activeSelf && o.name == names[0]))
            {
                Transform t = root.transform;
                for (int i = 1; t != null && i < names.Length; i++)
                    t = t.children.FirstOrDefault(c => c.name == names[i] && c.gameObject.activeSelf);
                if (t != null)
                    return t.gameObject;
            }
            return null;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent; the world values follow the parents.
    /// Setting parent keeps the local values: the host sets them after.
    /// </summary>
    public class Transform : Component
    {
        private Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        private NQ localRotation = NQ.Identity;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            // Unity's parent setter instead keeps the world position and recomputes the local
            // values.
            set
            {
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
            }
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>A child by a '/' path, inactive ones included, or null.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string name in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == name);
                if (t == null)
                    break;
            }
            return t;
        }

        private NQ rotation => _parent == null ? localRotation : _parent.rotation * localRotation;

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : _parent.InverseTransformPoint(value);
        }

        public Vector3 eulerAngles
        {
            get => toEuler(rotation);
            set => localRotation = _parent == null ? fromEuler(value) : NQ.Inverse(_parent.rotation) * fromEuler(value);
        }

        public Vector3 localEulerAngles
        {
            get => toEuler(localRotation);
            set => localRotation = fromEuler(value);
        }

        public Vector3 forward => Vector3.of(NV.Transform(new NV(0, 0, 1), rotation));

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 local = localPosition + Vector3.of(NV.Transform(Vector3.Scale(localScale, p).n, localRotation));
            return _parent == null ? local : _parent.TransformPoint(local);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent != null)
                p = _parent.InverseTransformPoint(p);
            Vector3 v = Vector3.of(NV.Transform((p - localPosition).n, NQ.Inverse(localRotation)));
            return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
        }

        // Unity's order: z, then x, then y, each turned by the standard rotation about its axis.
        private static NQ fromEuler(Vector3 e) =>
            NQ.CreateFromYawPitchRoll(e.y * Mathf.Deg2Rad, e.x * Mathf.Deg2Rad, e.z * Mathf.Deg2Rad);

        private static Vector3 toEuler(NQ q)
        {
            NV f = NV.Transform(NV.UnitZ, q), r = NV.Transform(NV.UnitX, q), u = NV.Transform(NV.UnitY, q);
            float x = MathF.Asin(Math.Clamp(-f.Y, -1f, 1f)), y, z = 0;
            if (MathF.Abs(f.Y) < 0.9999f)
            {
                y = MathF.Atan2(f.X, f.Z);
                z = MathF.Atan2(r.Y, u.Y);
            }
            else
            {
                y = MathF.Atan2(-r.Z, r.X);
            }
            return new Vector3(degrees(x), degrees(y), degrees(z));
        }

        private static float degrees(float radians)
        {
            // Rounding to four decimal places is this stub's own; Unity returns the unrounded
            // angle in 0..360.
            float d = MathF.Round(radians * Mathf.Rad2Deg, 4) % 360;
            // Adding 0 turns -0 into 0.
            return d < 0 ? d + 360 : d + 0f;
        }
    }

    public abstract class Collider : Component
    {
        public abstract Bounds bounds { get; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>The world axis-aligned box around the rotated, scaled box.</summary>
        public override Bounds bounds
        {
            get
            {
                Vector3[] corners = new Vector3[8];
                for (int i = 0; i < 8; i++)
                {
                    Vector3 corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                    corners[i] = transform.TransformPoint(center + Vector3.Scale(size, corner));
                }
                Vector3 min = new Vector3(corners.Min(c => c.x), corners.Min(c => c.y), corners.Min(c => c.z));
                Vector3 max = new Vector3(corners.Max(c => c.x), corners.Max(c => c.y), corners.Max(c => c.z));
                return new Bounds((min + max) / 2, max - min);
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// An orthographic UI camera over a fixed 1280 x 720 screen: one world unit is one pixel
        /// and the world origin is the screen's centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 p) => new Vector3(p.x + 640, p.y + 360, p.z);
    }

    public class ParticleSystem : Component
    {
        public bool loop;

        // Nothing is drawn here.
        public void Play()
        {
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class HideInInspector : Attribute
    {
    }

    public struct Touch
    {
        public Vector3 position;
    }

    public enum KeyCode
    {
        Escape,
        Menu,
    }

    /// <summary>What the host reports for the coming frame.</summary>
    public static class Input
    {
        public static readonly List<Touch> touches = new List<Touch>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        public static Vector3 mousePosition;

        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    /// <summary>A clock that each frame advances by one fixed step, so every run repeats.</summary>
    public static class Time
    {
        public const float deltaTime = 0.02f;
        public static int frameCount;
        /// <summary>
        /// This counts stepped frames, not real time as in Unity: after 50 frames it reads 1
        /// second, however long those frames took.
        /// </summary>
        public static float realtimeSinceStartup => frameCount * deltaTime;
    }

    public static class Mathf
    {
        public const float Deg2Rad = MathF.PI / 180;
        public const float Rad2Deg = 180 / MathF.PI;

        /// <summary>
        /// Math.Clamp throws when min is greater than max, whereas Unity's Mathf.Clamp returns a
        /// value without throwing.
        /// </summary>
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        /// <summary>
        /// The fixed seed 0 gives the same sequence on every run; Unity seeds its generator
        /// differently at each launch.
        /// </summary>
        private static readonly System.Random random = new System.Random(0);

        /// <summary>
        /// NextDouble is always below 1, so max itself is never returned, unlike Unity's float
        /// Range, which includes max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
    }

    /// <summary>Kept in a file, PlayerPrefs.txt or the path in PLAYER_PREFS, one key=value a line.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, int> values;

        private static string path => Environment.GetEnvironmentVariable("PLAYER_PREFS") ?? "PlayerPrefs.txt";

        private static Dictionary<string, int> saved
        {
            get
            {
                if (values == null)
                    values = !File.Exists(path) ? new Dictionary<string, int>() :
                        File.ReadAllLines(path).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]));
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue) => saved.TryGetValue(key, out int value) ? value : defaultValue;
        public static void SetInt(string key, int value) => saved[key] = value;
        /// <summary>
        /// Only this call writes the file; Unity also writes PlayerPrefs to disk when the
        /// application quits.
        /// </summary>
        public static void Save() => File.WriteAllLines(path, saved.Select(p => p.Key + "=" + p.Value));
    }

    /// <summary>
    /// The Unity player's frame loop. Frame() runs one frame: Awake for components not yet awake,
    /// Start once, then FixedUpdate and Update, for enabled components on active objects; then
    /// OnCollisionEnter to both objects when two active BoxColliders begin to overlap; then the
    /// clock steps. Methods are found by name, private ones too, as Unity does.
    /// </summary>
    public static class EngineLoop
    {
        internal static readonly List<Component> components = new List<Component>();
        private static readonly HashSet<Component> awake = new HashSet<Component>(), started = new HashSet<Component>();
        private static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Frame()
        {
            foreach (Component c in components.ToArray())
                if (c.gameObject.activeInHierarchy && awake.Add(c))
                    call(c, "Awake", null);
            foreach (Component c in components.ToArray())
                if (awake.Contains(c) && runs(c) && started.Add(c))
                    call(c, "Start", null);
            // FixedUpdate runs exactly once per frame here; Unity runs it on its own fixed step,
            // which can be zero or several times in one frame.
            foreach (string method in new[] { "FixedUpdate", "Update" })
                foreach (Component c in components.ToArray())
                    if (started.Contains(c) && runs(c))
                        call(c, method, null);

            // Unity sends OnCollisionEnter only when a Rigidbody takes part; here any two active
            // BoxColliders that begin to overlap receive it.
            Collider[] boxes = components.OfType<BoxCollider>().Where(b => b.gameObject.activeInHierarchy).ToArray();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < boxes.Length; i++)
                for (int j = i + 1; j < boxes.Length; j++)
                    if (boxes[i].bounds.Intersects(boxes[j].bounds) && now.Add((boxes[i], boxes[j])) && !touching.Contains((boxes[i], boxes[j])))
                    {
                        boxes[i].gameObject.receive("OnCollisionEnter", new Collision { collider = boxes[j] });
                        boxes[j].gameObject.receive("OnCollisionEnter", new Collision { collider = boxes[i] });
                    }
            touching = now;

            Input.keysDown.Clear();
            Time.frameCount++;
        }

        /// <summary>OnApplicationFocus, sent to the components on active objects.</summary>
        public static void Focus(bool hasFocus)
        {
            foreach (Component c in components.ToArray())
                if (c.gameObject.activeInHierarchy)
                    call(c, "OnApplicationFocus", hasFocus);
        }

        private static bool runs(Component c) => c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        internal static bool Send(List<Component> receivers, string method, object value)
        {
            bool received = false;
            foreach (Component c in receivers.ToArray())
                received |= call(c, method, value);
            return received;
        }

        // An exception in a script is printed and the frame goes on, as in Unity.
        private static bool call(Component c, string method, object value)
        {
            if (!methods.TryGetValue((c.GetType(), method), out MethodInfo m))
                methods[(c.GetType(), method)] = m = c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null)
                return false;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
            return true;
        }
    }
}
