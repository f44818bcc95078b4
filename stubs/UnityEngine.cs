// Stand-in for the Unity engine, which does not run here: only the members that the game's
// scripts call, plus the host-side calls (Engine) that play/ and the tests need to build a scene,
// run a frame, set the input and reset. Frames run on simulated time, not the wall clock.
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
        internal virtual bool gone => false;
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // Awake waits for the next frame in this stub, unlike Unity, which calls it on an
            // active copy inside Instantiate.
            var copy = Engine.copy(original as GameObject);
            Engine.roots.Add(copy);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy as T;
        }
        /// <summary>
        /// A Component passed here fails the cast and throws, unlike Unity, which destroys just
        /// that component.
        /// </summary>
        public static void Destroy(Object obj) => Engine.doomed.Add((GameObject)obj);   // at the end of the frame
        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
        static bool dead(Object o) => o is null || o.gone;
        public static bool operator ==(Object a, Object b) => dead(a) || dead(b) ? dead(a) && dead(b) : ReferenceEquals(a, b);   // a destroyed object equals null, as in the engine
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        internal bool self = true, kept, dead;
        internal List<Component> components = new List<Component>();
        public Transform transform { get; }
        public GameObject(string name)
        {
            this.name = name;
            transform = add(new Transform());
            Engine.roots.Add(this);
        }
        internal override bool gone => dead || (transform.parentTransform is not null && transform.parentTransform.gameObject.gone);
        public bool activeSelf => self;
        public bool activeInHierarchy => self && !gone && (transform.parentTransform is null || transform.parentTransform.gameObject.activeInHierarchy);
        /// <summary>
        /// No OnEnable or OnDisable is called in this stub, unlike Unity.
        /// </summary>
        public void SetActive(bool value) => self = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T AddComponent<T>() where T : Component, new() => add(new T());
        internal T add<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }
        public static GameObject FindGameObjectWithTag(string tag) => Engine.all().FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
        public void SendMessage(string methodName, object value = null)   // no receiver needed
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
            {
                Engine.call(behaviour, methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        internal override bool gone => gameObject.gone;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component copy() => (Component)MemberwiseClone();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;
        public void StartCoroutine(IEnumerator routine)
        {
            var running = new Engine.Routine { owner = this, body = routine };
            Engine.routines.Add(running);
            Engine.advance(running);
        }
        public static void print(object message) => Console.Error.WriteLine("log: " + message);
    }

    public class Transform : Component
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 position
        {
            // Parent rotation and scale are ignored in this stub, unlike Unity; only positions add
            // up.
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform newParent)   // keeps the world position
        {
            var world = position;
            // A null parent throws at newParent.children in this stub, unlike Unity, which makes
            // the object a root.
            attach(newParent);
            position = world;
        }
        internal void attach(Transform newParent)
        {
            if (parentTransform is null) Engine.roots.Remove(gameObject);
            else parentTransform.children.Remove(this);
            parentTransform = newParent;
            newParent.children.Add(this);
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool held, down;          // host: the screen is touched, and touched this frame
        public static Vector3 mousePosition;
        public static HashSet<KeyCode> keys = new HashSet<KeyCode>();   // host: keys held
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        /// <summary>
        /// The button number is ignored in this stub, so right and middle buttons report the touch
        /// too, unlike Unity.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => down;
        public static bool GetMouseButton(int button) => held;
    }

    public static class Screen
    {
        /// <summary>
        /// The width is a fixed, writable 1080 in this stub, unlike Unity, where it is the real
        /// read-only screen size.
        /// </summary>
        public static int width = 1080;
    }

    /// <summary>
    /// Nothing is written to disk in this stub, so values vanish when the process ends, unlike
    /// Unity.
    /// </summary>
    public static class PlayerPrefs   // kept in memory
    {
        static Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out var value) ? value : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds   // scaled time
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) => seconds = time;
    }

    public static class Application
    {
        public static bool hasQuit;   // host: the start ends
        public static void Quit()
        {
            Console.WriteLine("the app quits");
            hasQuit = true;
        }
        public static void OpenURL(string url) => Console.WriteLine("URL opened: " + url);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class AudioSource : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Sprite : Object { }

    public class Collider2D : Component { }

    public static class Social
    {
        public static SocialPlatforms.ISocialPlatform Active { get; set; }
        public static SocialPlatforms.ILocalUser localUser => Active.localUser;
        public static void ReportScore(long score, string board, Action<bool> callback) => Active.ReportScore(score, board, callback);
    }

    /// <summary>
    /// The host's side: scenes registered by name, the frame loop and a reset for the tests.
    /// </summary>
    public static class Engine
    {
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double until; public bool real; public int frame; }
        public static string scene;
        public static bool fresh;               // the open scene has had no frame yet
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<GameObject> doomed = new List<GameObject>();
        internal static List<Routine> routines = new List<Routine>();
        internal static string next;
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static double realTime, gameTime;
        static int frame;

        public static void Register(string name, Action build) => scenes[name] = build;
        public static void Load(string name)   // builds the scene; Awake comes on the next frame
        {
            scene = name;
            fresh = true;
            scenes[name]();
        }
        public static GameObject Prefab(GameObject original)   // kept out of the open scene
        {
            roots.Remove(original);
            return original;
        }
        public static IEnumerable<GameObject> all() => roots.ToList().SelectMany(tree);
        static IEnumerable<GameObject> tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(c => tree(c.gameObject)));
        static List<MonoBehaviour> behaviours() => all().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        public static void Frame(float seconds)
        {
            frame++;
            fresh = false;
            Time.deltaTime = seconds * Time.timeScale;
            realTime += seconds;
            gameTime += Time.deltaTime;
            for (bool more = true; more;)
            {
                more = false;
                foreach (var b in behaviours().Where(b => !b.awoken)) { b.awoken = more = true; call(b, "Awake"); }
                foreach (var b in behaviours().Where(b => !b.started)) { b.started = more = true; call(b, "Start"); }
            }
            foreach (var b in behaviours())
            {
                if (b.gameObject.activeInHierarchy) call(b, "Update");   // not switched off by an earlier Update
            }
            foreach (var r in routines.ToList())
            {
                // Coroutines of an inactive object keep running in this stub, unlike Unity, which
                // stops them when the object is deactivated.
                if (r.owner.gone) routines.Remove(r);
                else if (r.frame < frame && (r.real ? realTime : gameTime) >= r.until - 1e-4) advance(r);
            }
            foreach (var g in doomed) { g.dead = true; roots.Remove(g); }
            doomed.Clear();
            if (next != null)
            {
                foreach (var g in roots.Where(g => !g.kept).ToList()) { g.dead = true; roots.Remove(g); }
                var name = next;
                next = null;
                Load(name);
            }
        }
        public static void Reset()
        {
            foreach (var g in roots) g.dead = true;
            roots.Clear(); doomed.Clear(); routines.Clear();
            next = scene = null;
            realTime = gameTime = 0;
            Time.timeScale = 1;
            Input.held = Input.down = false;
            Input.keys.Clear();
            Application.hasQuit = false;
        }

        internal static void advance(Routine r)   // runs a coroutine to its next yield
        {
            bool more = false;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine("exception: " + e); }
            if (!more) { routines.Remove(r); return; }
            r.frame = frame;
            r.real = r.body.Current is WaitForSecondsRealtime;
            r.until = r.body.Current switch
            {
                WaitForSeconds w => gameTime + w.seconds,
                WaitForSecondsRealtime w => realTime + w.seconds,
                _ => 0,
            };
        }
        internal static void call(MonoBehaviour b, string method, object value = null)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine("exception in " + method + ": " + e.InnerException); }
        }
        internal static GameObject copy(GameObject original)   // with its children and components
        {
            var clone = new GameObject(original.name) { tag = original.tag, self = original.self };
            roots.Remove(clone);
            // MemberwiseClone also copies the awoken and started flags, so a copy of a script that
            // has already run never gets Awake or Start, unlike Unity.
            foreach (var c in original.components.Where(c => c is not Transform)) clone.add(c.copy());
            clone.transform.localPosition = original.transform.localPosition;
            foreach (var child in original.transform.children) copy(child.gameObject).transform.attach(clone.transform);
            return clone;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => Engine.next = sceneName;   // at the end of the frame
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public Sprite sprite; }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        void Authenticate(Action<bool> callback);
        bool authenticated { get; }
    }
    public interface ISocialPlatform
    {
        ILocalUser localUser { get; }
        void ReportScore(long score, string board, Action<bool> callback);
    }
}

namespace UnityEngine.EventSystems { }
namespace UnityEngine.Purchasing { }
