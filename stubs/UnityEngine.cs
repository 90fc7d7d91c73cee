// Stand-in for the Unity engine (UnityEngine): objects, components, the frame loop, coroutines,
// input, time, PlayerPrefs, JsonUtility and the scene's assets, in plain code. Engine is not Unity's:
// it is what host/ drives, in place of the engine's player loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null);

        /// <summary>
        /// This stub ignores the position and rotation and only sets the parent, unlike Unity,
        /// which places the clone at the given position and rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Instantiate(original, parent);

        /// <summary>Clones the object with its children and components; a component gives the clone's own.</summary>
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = Clone(source, parent);
            clone.name = source.name + "(Clone)";
            return original is GameObject ? (T)(Object)clone : (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        private static GameObject Clone(GameObject source, Transform parent)
        {
            GameObject clone = new GameObject(source.name) { tag = source.tag };
            clone.SetActive(source.activeSelf);
            foreach (Component c in source.components.Skip(1))
            {
                clone.Add(c.Clone());
            }
            foreach (Transform child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            clone.transform.SetParent(parent);
            return clone;
        }

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroys.Add(obj as GameObject ?? ((Component)obj).gameObject);

        public static T FindObjectOfType<T>() where T : Object => Engine.Components.OfType<T>().FirstOrDefault(c => (c as Component).gameObject.activeInHierarchy);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public string tag { get; set; } = "Untagged";
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
            Add(new Transform());
        }

        public void SetActive(bool value) => active = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            Engine.Components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// This stub matches only the object's own name, unlike Unity, whose GameObject.Find also
        /// accepts a path such as "Parent/Child".
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws for a tag
        /// that is not in the Tag Manager.
        /// </summary>
        public static GameObject FindWithTag(string tag) => Engine.Objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            if (c is MonoBehaviour m)
            {
                m.started = false;
            }
            return c;
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent { get; private set; }
        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>
        /// This stub returns nothing, unlike Unity, which returns a Coroutine that can be passed to
        /// StopCoroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);

        public static void print(object message) => Debug.Log(message);
    }

    /// <summary>
    /// The player loop that Unity runs and host/ drives: the loaded scene's objects and one frame at a time.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Component> Components = new List<Component>();
        internal static readonly List<GameObject> destroys = new List<GameObject>();
        private static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        private static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, double wake)> routines = new List<(MonoBehaviour, IEnumerator, int, double)>();
        internal static object pendingScene;
        internal static KeyCode? keyDown;
        internal static double time;
        private static int frame;

        /// <summary>Called once a frame before the scripts' Update, as Unity's FixedUpdate, by the network stand-ins.</summary>
        internal static event Action Tick;

        /// <summary>True when the last frame loaded a scene.</summary>
        public static bool Loaded { get; private set; }

        /// <summary>Adds a scene to the build: its index is its place in the order of the calls.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Takes an object and its children out of the scene, as a prefab is.</summary>
        public static void Prefab(GameObject go)
        {
            Objects.Remove(go);
            Components.RemoveAll(c => c.gameObject == go);
            foreach (Transform child in go.transform.children)
            {
                Prefab(child.gameObject);
            }
        }

        /// <summary>Presses a key for the next frame.</summary>
        public static void Press(KeyCode key) => keyDown = key;

        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            Loaded = false;
            foreach (MonoBehaviour m in Running())
            {
                if (!m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            }
            Tick?.Invoke();
            foreach (MonoBehaviour m in Running().Where(m => m.started))
            {
                Send(m, "Update");
            }
            foreach (var r in routines.ToArray())
            {
                if (r.frame < frame && time >= r.wake && routines.Remove(r) && r.owner.gameObject.activeInHierarchy)
                {
                    Run(r.owner, r.routine);
                }
            }
            foreach (GameObject go in destroys)
            {
                go.transform.SetParent(null);
                Prefab(go);
                routines.RemoveAll(r => !Objects.Contains(r.owner.gameObject));
            }
            destroys.Clear();
            keyDown = null;
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        private static IEnumerable<MonoBehaviour> Running() =>
            Components.OfType<MonoBehaviour>().Where(m => m.enabled && m.gameObject.activeInHierarchy).ToArray();

        private static void Load(object scene)
        {
            pendingScene = null;
            int index = scene as int? ?? scenes.FindIndex(s => s.name == (string)scene);
            if (index < 0 || index >= scenes.Count)
            {
                Debug.Log($"Scene '{scene}' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            Objects.Clear();
            Components.Clear();
            routines.Clear();
            scenes[index].build();
            Loaded = true;
        }

        private static void Send(MonoBehaviour m, string message)
        {
            MethodInfo method = m.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            Catch(() => method?.Invoke(m, null));
        }

        /// <summary>Prints an exception that a script throws, as Unity's console does, and goes on.</summary>
        public static void Catch(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                e = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine($"{e.GetType().Name}: {e.Message}");
            }
        }

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            bool more = false;
            Catch(() => more = routine.MoveNext());
            if (more)
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : 0;
                routines.Add((owner, routine, frame, time + wait));
            }
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        /// <summary>
        /// This stub fixes it at 0.02 seconds for every frame, unlike Unity, where it is the
        /// measured length of the last frame; here a wait of 0.1 seconds is always five Frame
        /// calls.
        /// </summary>
        public static float deltaTime => 0.02f;
    }

    public enum KeyCode
    {
        Escape,
        I,
        K
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);

        public static void LogError(object message) => Console.WriteLine(message);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary while the process runs, unlike Unity, which stores
        /// PlayerPrefs on disk so that they outlast the run.
        /// </summary>
        private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static string GetString(string key) => values.TryGetValue(key, out string v) ? v : "";

        public static void SetString(string key, string value) => values[key] = value;
    }

    public static class Application
    {
        /// <summary>
        /// This stub uses the folder named by PERSISTENT_DATA_PATH and creates it on every read,
        /// unlike Unity, whose path is a fixed folder for each platform.
        /// </summary>
        public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SchereSteinPapier")).FullName;
    }

    public static class JsonUtility
    {
        private static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// System.Text.Json writes public properties as well as public fields and skips private
        /// fields marked SerializeField, unlike Unity's JsonUtility, which writes public and
        /// SerializeField fields but no properties.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);

        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text) => this.text = text;
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => bools[name] = value;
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

        public static Color white => new Color(1, 1, 1, 1);
        public static Color black => new Color(0, 0, 0, 1);
        public static Color red => new Color(1, 0, 0, 1);
        public static Color green => new Color(0, 1, 0, 1);

        public override string ToString() => $"RGBA({r:0.00}, {g:0.00}, {b:0.00}, {a:0.00})";
    }

    public struct Vector2
    {
    }

    public struct Vector3
    {
        public static Vector3 zero => new Vector3();
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public class Camera : Behaviour
    {
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
