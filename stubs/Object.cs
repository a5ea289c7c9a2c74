// Stand-in for the Unity engine, not Unity itself: objects, components, the frame loop and scene loading,
// with only the members that the game's scripts and its console host call.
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

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject gameObject = target is Component component ? component.gameObject : (GameObject)target;
            gameObject.transform.root.gameObject.kept = true;
        }

        // All live objects of a type whose game object is active, in creation order
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.objects.Where(o => !o.destroyed && o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        // As in Unity, a destroyed object compares equal to null
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public Transform transform;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            PlayerLoop.objects.Add(this);
        }

        public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

        // The old property that scripts still use
        public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

        /// <summary>
        /// Only the flag changes here; Unity also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) { activeSelf = value; }

        public static GameObject Find(string name)
        {
            return PlayerLoop.objects.FirstOrDefault(o => !o.destroyed && o.activeInHierarchy && o.name == name);
        }

        /// <summary>
        /// No Awake or OnEnable is called here, so a script's first call is Start in the next
        /// frame; Unity calls Awake and OnEnable as soon as the component is added.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { name = name };
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour)
                PlayerLoop.behaviours.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T GetComponentInChildren<T>()
        {
            T own = GetComponent<T>();
            if (own != null || !activeInHierarchy)
                return own;
            return transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// A name that no script defines is silently skipped here; Unity's default SendMessage logs
        /// an error when no receiver is found.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
                PlayerLoop.Call(behaviour, methodName, value);
        }

        internal void Destroy()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            transform.children.ForEach(c => c.gameObject.Destroy());
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public void SendMessage(string methodName, object value = null)
        {
            // Unity throws MissingReferenceException here, not InvalidOperationException.
            if (this == null)
                throw new InvalidOperationException("The " + GetType().Name + " has been destroyed but is still used.");
            gameObject.SendMessage(methodName, value);
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        private Transform parentTransform;
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get { return parentTransform; }
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Transform root { get { return parent == null ? this : parent.root; } }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            rotation = rotation * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public IEnumerator GetEnumerator() { return children.GetEnumerator(); }

        // A direct child by name, active or not
        public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            PlayerLoop.invokes.Add((this, methodName, PlayerLoop.now + time));
        }
    }

    // The engine's player loop, which the host drives: Start before an object's first Update, then
    // Update, due Invoke calls and OnGUI once a frame
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(MonoBehaviour target, string method, double time)> invokes = new List<(MonoBehaviour, string, double)>();
        internal static double now;
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            now += deltaTime;
            MonoBehaviour[] frame = behaviours.ToArray();
            foreach (MonoBehaviour behaviour in frame)
                if (Live(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null);
                }
            foreach (MonoBehaviour behaviour in frame)
                if (Live(behaviour) && behaviour.started)
                    Call(behaviour, "Update", null);
            foreach (var invoke in invokes.Where(i => i.time <= now).ToArray())
            {
                invokes.Remove(invoke);
                if (invoke.target != null)
                    Call(invoke.target, invoke.method, null);
            }
            GUI.boxes.Clear();
            foreach (MonoBehaviour behaviour in frame)
                if (Live(behaviour) && behaviour.started)
                    Call(behaviour, "OnGUI", null);
        }

        // A new start of the game: every object goes, and saved settings are read again
        public static void Restart()
        {
            objects.ForEach(o => o.Destroy());
            objects.Clear();
            behaviours.Clear();
            invokes.Clear();
            Application.quitCalled = false;
            PlayerPrefs.Reload();
        }

        internal static void LoadScene(Action build)
        {
            foreach (GameObject root in objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
                root.Destroy();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            build();
        }

        private static bool Live(MonoBehaviour behaviour) { return behaviour != null && behaviour.gameObject.activeInHierarchy; }

        // Calls a script's method by name, with the value where it takes one; as in Unity, an exception is
        // printed and the game goes on
        internal static void Call(MonoBehaviour target, string methodName, object value)
        {
            if (!methods.TryGetValue((target.GetType(), methodName), out MethodInfo method))
                methods[(target.GetType(), methodName)] = method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)
                    ?? target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == 1);
            if (method == null)
                return;
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : new[] { value });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Application
    {
        public static string loadedLevelName { get; private set; } = string.Empty;
        public static bool quitCalled;
        // Builds a scene by name; the host hands it in, as Unity's build settings list the scenes
        public static Action<string> sceneBuilder;

        /// <summary>
        /// The old scene is destroyed and the new one built at once, within this call; in Unity, a
        /// load completes only in the next frame.
        /// </summary>
        public static void LoadLevel(string name)
        {
            loadedLevelName = name;
            PlayerLoop.LoadScene(() => sceneBuilder(name));
        }

        // As in Unity, quitting saves PlayerPrefs
        public static void Quit()
        {
            quitCalled = true;
            PlayerPrefs.Save();
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }
}
