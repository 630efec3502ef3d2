// Stand-in for the parts of the Unity engine (UnityEngine, UnityEngine.UI) that the game calls, so
// that its scripts run here. Nothing is drawn: sounds and texts are printed. Engine.Frame is the
// host's one call, outside Unity's API.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original)
        {
            return Instantiate(original, null);
        }

        /// <summary>
        /// Copies the object with its children and components and makes the copy live.
        /// </summary>
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            // Copies keep the original's name here, whereas Unity appends "(Clone)" to an
            // instantiated copy's name.
            return Engine.instantiate(original, parent);
        }

        public static void Destroy(Object obj, float t = 0)
        {
            // Only GameObjects can be destroyed here because of the cast; Unity can also destroy a
            // single component.
            Engine.destroys.Add(((GameObject)obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool live;
        internal bool destroyed;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
        }

        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Components of this object and its children, leaving inactive objects out.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            List<T> found = new List<T>();
            collect(found);
            return found.ToArray();
        }

        private void collect<T>(List<T> found)
        {
            if (!activeSelf)
                return;
            found.AddRange(components.OfType<T>());
            foreach (Transform child in transform.children)
                child.gameObject.collect(found);
        }

        /// <summary>
        /// Adding a component here calls neither Awake nor OnEnable, whereas Unity calls them at
        /// once on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component
        {
            return (T)addComponent(typeof(T));
        }

        internal Component addComponent(System.Type type)
        {
            Component component = (Component)System.Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;

            // Only turning an object on raises OnEnable here; Unity also calls OnDisable when it
            // is turned off.
            if (live && !wasActive && activeInHierarchy)
                foreach (MonoBehaviour behaviour in GetComponentsInChildren<MonoBehaviour>())
                    Engine.call(behaviour, "OnEnable");
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform
        {
            get { return gameObject.transform; }
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        /// <summary>
        /// Setting the parent keeps the world position.
        /// </summary>
        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                Vector3 keep = position;
                setParent(value);
                position = keep;
            }
        }

        public Vector3 position
        {
            // Parents only offset the position here; Unity also applies their rotation and scale.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        internal void setParent(Transform value)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
        }
    }

    public class MonoBehaviour : Component
    {
        public void StartCoroutine(IEnumerator routine)
        {
            // Coroutines here stop only when the object is destroyed; Unity also stops them when
            // the object is deactivated.
            Engine.resume(this, routine);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero
        {
            get { return new Vector3(0, 0, 0); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public static Vector3 operator -(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        }

        public static Vector3 operator *(Vector3 a, float d)
        {
            return new Vector3(a.x * d, a.y * d, a.z * d);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
    }

    public static class Random
    {
        private static System.Random generator = new System.Random();

        public static float value
        {
            // The value lies in [0, 1) here, while Unity's Random.value can also be 1.
            get { return (float)generator.NextDouble(); }
        }

        public static int Range(int min, int max)
        {
            return generator.Next(min, max);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Input
    {
        public static bool GetKeyDown(string name)
        {
            return name == Engine.key;
        }

        public static bool GetKey(string name)
        {
            // A key counts only in the one frame it is passed to Engine.Frame, whereas Unity's
            // GetKey stays true while the key is held.
            return name == Engine.key;
        }
    }

    public class ParticleSystem : Component
    {
        public void Play()
        {
            // nothing to draw
        }
    }

    public class AudioClip : Object
    {
        public AudioClip(string name)
        {
            this.name = name;
        }
    }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public bool loop;

        public void Play()
        {
            // Ignores loop and plays once, unlike Unity, where a looping source repeats its clip.
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip clip)
        {
            System.Console.WriteLine("sound: " + clip.name);
        }
    }

    /// <summary>
    /// The host's side: runs the frames. Objects made with new GameObject are assets; only what
    /// Instantiate makes is live.
    /// </summary>
    public static class Engine
    {
        internal static string key;
        internal static List<(GameObject target, float time)> destroys = new List<(GameObject, float)>();
        private static int frameCount;
        private static List<Component> live = new List<Component>();
        private static HashSet<Component> started = new HashSet<Component>();
        private static List<(MonoBehaviour owner, IEnumerator routine, int frame, float wake)> routines = new List<(MonoBehaviour, IEnumerator, int, float)>();

        /// <summary>
        /// Starts from a clean engine: time 0 and nothing live.
        /// </summary>
        public static void Reset()
        {
            Time.time = 0;
            frameCount = 0;
            key = null;
            live.Clear();
            started.Clear();
            routines.Clear();
            destroys.Clear();
        }

        /// <summary>
        /// One frame, seconds after the last, with pressed as the only key down.
        /// </summary>
        public static void Frame(float seconds, string pressed)
        {
            Time.time += seconds;
            key = pressed;
            frameCount++;

            List<Component> running = live.Where(c => c is MonoBehaviour && c.gameObject.activeInHierarchy).ToList();
            foreach (Component component in running)
                if (started.Add(component))
                    call(component, "Start");
            foreach (Component component in running)
                call(component, "Update");

            foreach (var entry in routines.ToArray())
            {
                if (entry.frame < frameCount && Time.time > entry.wake)
                {
                    routines.Remove(entry);
                    if (!entry.owner.gameObject.destroyed)
                        resume(entry.owner, entry.routine);
                }
            }

            foreach (var entry in destroys.ToArray())
            {
                if (entry.time <= Time.time)
                {
                    destroys.Remove(entry);
                    entry.target.transform.setParent(null);
                    markDestroyed(entry.target);
                }
            }
            live.RemoveAll(c => c.gameObject.destroyed);
        }

        private static void markDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Transform child in go.transform.children)
                markDestroyed(child.gameObject);
        }

        internal static void resume(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                WaitForSeconds wait = routine.Current as WaitForSeconds;
                routines.Add((owner, routine, frameCount, wait == null ? float.NegativeInfinity : Time.time + wait.seconds));
            }
        }

        internal static void call(Component component, string method)
        {
            component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes)
                ?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        internal static GameObject instantiate(GameObject original, Transform parent)
        {
            Dictionary<object, object> copies = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = copyHierarchy(original, copies);
            copy.transform.setParent(parent);

            foreach (var pair in copies.ToArray())
            {
                if (pair.Key is Transform)
                    continue;
                if (pair.Key is Component)
                {
                    copyFields(pair.Key, pair.Value, copies);
                    live.Add((Component)pair.Value);
                }
                else
                    ((GameObject)pair.Value).live = true;
            }

            foreach (MonoBehaviour behaviour in copy.GetComponentsInChildren<MonoBehaviour>())
            {
                call(behaviour, "Awake");
                call(behaviour, "OnEnable");
            }
            return copy;
        }

        private static GameObject copyHierarchy(GameObject original, Dictionary<object, object> copies)
        {
            GameObject copy = new GameObject(original.name);
            copy.activeSelf = original.activeSelf;
            copy.transform.localPosition = original.transform.localPosition;
            copies[original] = copy;
            copies[original.transform] = copy.transform;

            foreach (Component component in original.components.Skip(1))
                copies[component] = copy.addComponent(component.GetType());
            foreach (Transform child in original.transform.children)
                copyHierarchy(child.gameObject, copies).transform.setParent(copy.transform);
            return copy;
        }

        private static void copyFields(object from, object to, Dictionary<object, object> copies)
        {
            for (System.Type type = from.GetType(); type != null && type != typeof(Component); type = type.BaseType)
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    field.SetValue(to, copyValue(field.GetValue(from), copies));
        }

        /// <summary>
        /// Objects inside the copied hierarchy become their copies, arrays and plain [Serializable]
        /// objects are copied by the same rule, anything else stays shared.
        /// </summary>
        private static object copyValue(object value, Dictionary<object, object> copies)
        {
            if (value == null || value is string)
                return value;
            if (copies.TryGetValue(value, out object copy))
                return copy;

            if (value is System.Array array)
            {
                System.Array arrayCopy = (System.Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                    arrayCopy.SetValue(copyValue(array.GetValue(i), copies), i);
                return arrayCopy;
            }

            System.Type type = value.GetType();
            if (value is Object || !type.IsClass || !type.IsDefined(typeof(System.SerializableAttribute), false))
                return value;

            copy = RuntimeHelpers.GetUninitializedObject(type);
            copyFields(value, copy, copies);
            return copy;
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        private string shown;

        public string text
        {
            get { return shown; }
            set
            {
                shown = value;
                // Each assignment is printed here; Unity's Text only redraws.
                System.Console.WriteLine(gameObject.name + ": " + value);
            }
        }
    }
}
