// A stand-in for the Unity engine's API, not the engine: only the members that the scripts in src/
// call, plus Engine, which the host uses to register scenes and prefabs and to run frames.
// Nothing is rendered; objects, components, transforms, box triggers and coroutines are real.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        /// <summary>
        /// Removes a GameObject (with its children) or a Component at the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add(obj);

        /// <summary>
        /// Copies a GameObject and its components into the scene.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            GameObject from = (GameObject)original;
            GameObject copy = new GameObject(from.name + "(Clone)") { tag = from.tag };
            copy.transform.position = from.transform.position;
            copy.transform.rotation = from.transform.rotation;
            // Only the listed components are copied, each as a shallow field copy, so reference
            // fields still point at the original's objects and its children are not copied. Unity
            // instead clones the whole hierarchy, remaps references inside it and runs Awake on
            // the copy.
            foreach (Component c in from.components)
            {
                Component twin = (Component)c.MemberwiseClone();
                twin.gameObject = copy;
                if (twin is MonoBehaviour b)
                    b.started = false;
                copy.components.Add(twin);
            }
            return copy;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal bool active = true;
        /// <summary>
        /// The Transform is kept outside this list, so GetComponent&lt;Transform&gt;() gives null
        /// and GetComponents&lt;Component&gt;() leaves it out, unlike Unity, where every GameObject
        /// lists its Transform as a component.
        /// </summary>
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

        public T GetComponentInChildren<T>() where T : Component
        {
            return GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Only a whole name matches here, unlike Unity, which reads a name containing '/' as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Live().FirstOrDefault(o => o.name == name);

        /// <summary>
        /// A tag that was never defined simply gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Live().FirstOrDefault(o => o.tag == tag);

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject o = new GameObject(type.ToString());
            o.AddComponent<MeshRenderer>();
            return o;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Vector3 localPosition;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        /// <summary>
        /// Rotation is a plain world value: it ignores the parent's rotation, and turning a parent
        /// neither turns nor moves its children, unlike Unity.
        /// </summary>
        public Quaternion rotation;

        /// <summary>
        /// The world position; a child keeps its offset from its parent.
        /// </summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                parentTransform?.children.Add(this);
                position = world;
            }
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// Runs the routine up to its first yield now, then on the frames it waits for.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });

        public static void print(object message) => Console.WriteLine(message);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer
    {
        public Material material = new Material();
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Material
    {
        public Color color = new Color(1f, 1f, 1f, 1f);
    }

    public class Camera : Behaviour
    {
        public static Camera main => Engine.Live().Where(o => o.tag == "MainCamera").Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);
    }

    public class Animator : Behaviour
    {
        public float speed = 1f;
        public string state;

        public void Play(string stateName) => state = stateName;
    }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class Rigidbody : Component
    {
        /// <summary>
        /// Velocity only moves the body each step; no gravity, drag or collision response acts on
        /// it, unlike Unity, where useGravity starts true.
        /// </summary>
        public Vector3 velocity;
    }

    /// <summary>
    /// A trigger box centred on its object.
    /// </summary>
    public class Collider : Component
    {
        /// <summary>
        /// Every collider here acts as a trigger and blocks nothing, unlike Unity, where only
        /// colliders marked isTrigger send trigger messages.
        /// </summary>
        public Vector3 size = new Vector3(1f, 1f, 1f);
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

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z);
    }

    /// <summary>
    /// Keeps the Euler angles it was made from.
    /// </summary>
    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(float x, float y, float z) => Euler(new Vector3(x, y, z));
        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green => new Color(0f, 1f, 0f, 1f);

        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "RGBA({0:F2}, {1:F2}, {2:F2}, {3:F2})", r, g, b, a);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;

        public static float Atan2(float y, float x) => (float)Math.Atan2(y, x);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public enum KeyCode { Z }

    public enum PrimitiveType { Cube }

    /// <summary>
    /// The host sets the axes held and the keys pressed this frame.
    /// </summary>
    public static class Input
    {
        public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// An axis that was never set reads 0 here, unlike Unity, which throws ArgumentException
        /// for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName) => axes.TryGetValue(axisName, out float v) ? v : 0f;

        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
    }

    /// <summary>
    /// The host's side: the scenes and prefabs it builds, and the frame loop of Unity's player.
    /// </summary>
    public static class Engine
    {
        public const float step = 0.02f;
        public static float time;
        public static string scene;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string next;
        static readonly List<Routine> routines = new List<Routine>();
        static List<(Collider, Collider)> touching = new List<(Collider, Collider)>();
        static int frame;

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator steps;
            public float due;
        }

        /// <summary>
        /// Takes the object out of the scene and keeps it for Resources.Load.
        /// </summary>
        public static void Prefab(string path, GameObject prefab)
        {
            objects.Remove(prefab);
            prefabs[path] = prefab;
        }

        internal static IEnumerable<GameObject> Live() => objects.Where(o => o.activeInHierarchy);

        static List<T> All<T>() where T : Component => Live().SelectMany(o => o.GetComponents<T>()).ToList();

        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / step); i > 0; i--)
                Step();
        }

        public static void Step()
        {
            time = ++frame * step;
            foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => !b.started && b.enabled))
            {
                b.started = true;
                Send(b, "Start");
            }
            foreach (Rigidbody rb in All<Rigidbody>())
                rb.transform.position += rb.velocity * step;
            Triggers();
            foreach (MonoBehaviour b in All<MonoBehaviour>().Where(b => b.started && b.enabled))
                Send(b, "Update");
            foreach (Routine r in routines.Where(r => !r.owner || time >= r.due - 0.001f).ToList())
            {
                routines.Remove(r);
                if (r.owner)
                    Resume(r);
            }
            doomed.ForEach(Remove);
            doomed.Clear();
            if (next != null)
            {
                objects.ToList().ForEach(Remove);
                routines.Clear();
                touching.Clear();
                scene = next;
                next = null;
                scenes[scene]();
            }
            Input.keysDown.Clear();
        }

        internal static void Resume(Routine r)
        {
            if (!r.steps.MoveNext())
                return;
            r.due = time + (r.steps.Current is WaitForSeconds w ? w.seconds : step);
            routines.Add(r);
        }

        static void Remove(Object o)
        {
            o.destroyed = true;
            if (o is Component c)
            {
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject g = (GameObject)o;
            objects.Remove(g);
            g.components.ForEach(x => x.destroyed = true);
            g.transform.children.ToList().ForEach(t => Remove(t.gameObject));
            g.transform.parent = null;
        }

        /// <summary>
        /// Sends OnTriggerExit, then OnTriggerEnter, for each pair of a Rigidbody's collider and
        /// another collider that stopped or started overlapping. A pair that lost an object sends nothing.
        /// </summary>
        static void Triggers()
        {
            List<Collider> colliders = All<Collider>();
            List<(Collider, Collider)> now = new List<(Collider, Collider)>();
            foreach (Collider a in colliders.Where(a => a.GetComponent<Rigidbody>()))
                foreach (Collider b in colliders)
                    if (a != b && !now.Contains((b, a)) && Overlap(a, b))
                        now.Add((a, b));
            foreach ((Collider a, Collider b) in touching.Except(now).Where(p => colliders.Contains(p.Item1) && colliders.Contains(p.Item2)))
                Tell("OnTriggerExit", a, b);
            foreach ((Collider a, Collider b) in now.Except(touching))
                Tell("OnTriggerEnter", a, b);
            touching = now;
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 d = a.transform.position - b.transform.position;
            return Math.Abs(d.x) * 2f < a.size.x + b.size.x && Math.Abs(d.y) * 2f < a.size.y + b.size.y && Math.Abs(d.z) * 2f < a.size.z + b.size.z;
        }

        static void Tell(string message, Collider a, Collider b)
        {
            foreach (MonoBehaviour m in a.gameObject.GetComponents<MonoBehaviour>())
                Send(m, message, b);
            foreach (MonoBehaviour m in b.gameObject.GetComponents<MonoBehaviour>())
                Send(m, message, a);
        }

        /// <summary>
        /// Calls the message by name, private or not, as Unity does.
        /// </summary>
        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null && b.gameObject.activeInHierarchy)
                m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : args, null);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// Loads the scene the host registered under that name, at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            if (!Engine.scenes.ContainsKey(sceneName))
                throw new ArgumentException("Scene '" + sceneName + "' is not in the build.");
            Engine.next = sceneName;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }
}
