// Stand-in for the Unity engine (UnityEngine, UnityEngine.UI, UnityEngine.SceneManagement), which is not
// on this machine: the members that the game's scripts call, and the engine's part as Unity does it
// (scenes, Awake, Start, Update, coroutines, loads). Host is this stand-in's own entry, not Unity's API.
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

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool a_null = a is null || a.destroyed, b_null = b is null || b.destroyed;
            return a_null || b_null ? a_null && b_null : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }
        public override bool Equals(object other)
        {
            return ReferenceEquals(this, other);
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        public static GameObject Instantiate(GameObject original)
        {
            GameObject copy = Copy(original, null);
            copy.name = original.name + "(Clone)";
            Host.Wake(copy);
            return copy;
        }
        static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(original.name) { tag = original.tag, active = original.active };
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.SetParent(parent);
            foreach (Component component in original.components.Skip(1))
            {
                // MemberwiseClone copies each field as it is, so a cloned component's references
                // still point at the original's objects. Unity's Instantiate instead points
                // references within the copied hierarchy at the copies.
                Component clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                clone.awoken = clone.started = false;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children.ToList())
                Copy(child.gameObject, copy.transform);
            return copy;
        }
        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;
        }
        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }
        public static Object FindObjectOfType(Type type)
        {
            return Host.objects.Where(o => o.InScene && o.activeInHierarchy)
                .SelectMany(o => o.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }
        public override string ToString()
        {
            return name;
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool active = true, kept, prefab;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.objects.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.prefab;

        public void SetActive(bool value)
        {
            active = value;
            Host.Wake(this);
        }
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Host.Wake(this);
            return component;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that no object carries, defined or not, gives null here, unlike Unity, which
            // throws for a tag that is not defined.
            return Host.objects.FirstOrDefault(o => o.tag == tag && o.InScene && o.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;
        public Transform transform => gameObject.transform;

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Returns nothing, unlike Unity's StartCoroutine, which returns a Coroutine handle.
            Host.Advance(new Host.Routine { owner = this, body = routine });
        }
        public void StopAllCoroutines()
        {
            Host.routines.RemoveAll(routine => routine.owner == this);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        Transform parent_transform;
        internal List<Transform> children = new List<Transform>();

        public Transform parent { get { return parent_transform; } set { SetParent(value); } }
        public Transform root => parent_transform is null ? this : parent_transform.root;
        /// <summary>
        /// Adds up the local positions along the parent chain, ignoring rotation and scale, which
        /// Unity applies.
        /// </summary>
        public Vector3 position => parent_transform is null ? localPosition : parent_transform.position + localPosition;
        public int childCount => children.Count;

        public void SetParent(Transform new_parent)
        {
            parent_transform?.children.Remove(this);
            parent_transform = new_parent;
            new_parent?.children.Add(this);
        }
        public Transform GetChild(int index)
        {
            return children[index];
        }
        public Transform FindChild(string name)
        {
            // Takes only a direct child's exact name, unlike Unity, which also accepts a path such
            // as "a/b".
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }
        public void Translate(Vector3 translation)
        {
            localPosition = localPosition + translation;
        }
    }

    public struct Vector3
    {
        public float x, y, z;
        public static readonly Vector3 forward = new Vector3(0, 0, 1);

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static Vector3 operator -(Vector3 a) => new Vector3(-a.x, -a.y, -a.z);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
        public static float Distance(Vector3 a, Vector3 b)
        {
            Vector3 d = a - b;
            return (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
        }
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone;
    }

    public static class Application
    {
        public static int loadedLevel => Host.loaded_level;

        public static void LoadLevel(int index)
        {
            Host.pending = index;
        }
        public static AsyncOperation LoadLevelAsync(int index)
        {
            LoadLevel(index);
            return Host.operation = new AsyncOperation();
        }
        public static void Quit()
        {
            Host.quit = true;
            Host.Show("Application quits");
        }
        public static void OpenURL(string url)
        {
            // Only prints a line; Unity opens the address in the system's browser.
            Host.Show("Opens URL " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live in memory and are lost when the process ends, whereas Unity keeps
        /// PlayerPrefs on disk.
        /// </summary>
        internal static Dictionary<string, object> saved = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            return saved.TryGetValue(key, out object value) && value is int number ? number : defaultValue;
        }
        public static void SetInt(string key, int value)
        {
            saved[key] = value;
        }
        public static float GetFloat(string key, float defaultValue = 0)
        {
            return saved.TryGetValue(key, out object value) && value is float number ? number : defaultValue;
        }
        public static void SetFloat(string key, float value)
        {
            saved[key] = value;
        }
    }

    public class Sprite : Object { }
    public class Material : Object { }
    public class AudioClip : Object { }

    public class Renderer : Component
    {
        /// <summary>
        /// A plain field here; Unity's material getter gives the renderer its own copy of the
        /// material.
        /// </summary>
        public Material material;
    }

    public class WheelCollider : Component
    {
        public float steerAngle;
    }

    public class Animation : Behaviour
    {
        /// <summary>
        /// Always returns true and plays nothing, whereas Unity returns false when there is no
        /// default clip to play.
        /// </summary>
        public bool Play()
        {
            return true;
        }
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1;
        public bool mute, loop, isPlaying;
        public AudioClip clip;

        public void Play()
        {
            // isPlaying stays true until Pause or Stop, whereas Unity clears it when a non-looping
            // clip ends; PlayOneShot does nothing at all here.
            isPlaying = true;
        }
        public void Pause()
        {
            isPlaying = false;
        }
        public void Stop()
        {
            isPlaying = false;
        }
        public void PlayOneShot(AudioClip clip) { }
    }

    /// <summary>
    /// The stand-in's own entry for a host program (not Unity's API): the build order's scenes, each
    /// as code that makes its objects, and frames of a given length. Visible effects print one line.
    /// </summary>
    public static class Host
    {
        public static List<Action> scenes = new List<Action>();
        public static float frame_time = 0.02f;
        public static bool quit;
        public static List<string> shown = new List<string>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static int loaded_level = -1, pending = -1;
        internal static AsyncOperation operation;
        static bool loading;
        static double now;
        internal static List<Routine> routines = new List<Routine>();

        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double wake;
            public AsyncOperation operation;
        }

        /// <summary>The scene's root objects and the kept ones, in the order they were made.</summary>
        public static IEnumerable<GameObject> roots => objects.Where(o => o.InScene && o.transform.parent is null);

        /// <summary>A new engine: no objects, no saved PlayerPrefs, no loaded ads.</summary>
        public static void Reset()
        {
            objects.ForEach(Destroy);
            objects.Clear();
            routines.Clear();
            PlayerPrefs.saved.Clear();
            MoPubAds.loaded.Clear();
            MoPubAds.video_requested = false;
            shown.Clear();
            loaded_level = pending = -1;
            operation = null;
            quit = false;
        }
        /// <summary>An object outside the scene: nothing of it runs until Instantiate copies it in.</summary>
        public static GameObject Prefab(string name)
        {
            return new GameObject(name) { prefab = true };
        }
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / frame_time); i > 0; i--)
                Frame();
        }
        /// <summary>Runs one frame; true when a scene was loaded at its end.</summary>
        public static bool Frame()
        {
            Time.deltaTime = frame_time;
            now += frame_time;
            List<Behaviour> live = objects.SelectMany(o => o.components).OfType<Behaviour>().ToList();
            foreach (Behaviour behaviour in live.Where(b => !b.started && Runs(b)))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            foreach (Behaviour behaviour in live.Where(b => b.started && Runs(b)))
                Call(behaviour, "Update");
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner.destroyed || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.wake <= now + 1e-6 && (routine.operation == null || routine.operation.isDone))
                {
                    routines.Remove(routine);
                    Advance(routine);
                }
            }
            if (pending < 0)
                return false;
            Load(pending);
            return true;
        }
        static bool Runs(Behaviour behaviour)
        {
            return behaviour.enabled && behaviour.gameObject.InScene && behaviour.gameObject.activeInHierarchy;
        }
        static void Call(Component component, string method)
        {
            MethodInfo info = component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (info?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null) is IEnumerator routine)
                ((MonoBehaviour)component).StartCoroutine(routine);
        }
        internal static void Advance(Routine routine)
        {
            if (!routine.body.MoveNext())
                return;
            routine.wake = now + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routine.operation = routine.body.Current as AsyncOperation;
            routines.Add(routine);
        }
        static void Load(int index)
        {
            pending = -1;
            objects.Where(o => !o.transform.root.gameObject.kept).ToList().ForEach(Destroy);
            objects.RemoveAll(o => o.destroyed);
            loaded_level = index;
            loading = true;
            scenes[index]();
            loading = false;
            roots.ToList().ForEach(Wake);
            if (operation != null)
                operation.isDone = true;
            operation = null;
            Show("Loaded scene " + index);
        }
        static void Destroy(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(component => component.destroyed = true);
        }
        /// <summary>
        /// Awake runs once for each component of an active object in the scene; in a scene being
        /// loaded, once all its objects are made.
        /// </summary>
        internal static void Wake(GameObject gameObject)
        {
            if (loading || !gameObject.InScene || !gameObject.activeInHierarchy)
                return;
            foreach (Component component in gameObject.components.Where(c => !c.awoken).ToList())
            {
                component.awoken = true;
                Call(component, "Awake");
            }
            gameObject.transform.children.ForEach(child => Wake(child.gameObject));
        }
        internal static void Show(string line)
        {
            Console.WriteLine(line);
            shown.Add(line);
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        public float value;
    }

    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Text : Behaviour
    {
        public string text;
    }
}

// Imported by the scripts and not called: a type keeps the namespace visible to them.
namespace UnityEngine.SceneManagement
{
    class SceneManager { }
}
