// Stands in for the Unity engine: objects, components and the scene hierarchy, with Unity's
// lifecycle messages, coroutines and Invoke, run by a frame loop (EngineLoop) that the host drives.
using System.Collections;
using System.ComponentModel;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        // A destroyed object counts as null, as in Unity.
        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o)
        {
            // Destruction happens at once here, and any OnDisable or OnDestroy runs inside this
            // call; Unity defers it until after the current frame's Update loop.
            if (!Dead(o)) o.OnDestroyed();
        }

        internal virtual void OnDestroyed() => destroyed = true;

        // Scenes are not unloaded here, so there is nothing to keep.
        public static void DontDestroyOnLoad(Object o) { }

        public static Object FindObjectOfType(Type type) =>
            EngineLoop.AllObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);

        public static GameObject Instantiate(GameObject original) => original.Clone(original.name + "(Clone)");
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal virtual Component Copy(GameObject owner)
        {
            // This is a shallow copy, so reference fields such as arrays and lists are shared
            // between the original and the clone, whereas Unity's Instantiate gives the clone its
            // own copies of serialized fields.
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }

        internal override void OnDestroyed()
        {
            destroyed = true;
            gameObject.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        // live: OnEnable has run and OnDisable not since.
        internal bool awoken, live, started;

        public bool enabled { get => _enabled; set { _enabled = value; Refresh(); } }
        public bool isActiveAndEnabled => live;

        // Sends Awake, OnEnable or OnDisable where the object's activation or enabled changed.
        internal void Refresh()
        {
            if (!awoken && !destroyed && gameObject.activeInHierarchy)
            {
                awoken = true;
                EngineLoop.Call(this, "Awake");
            }
            bool on = _enabled && !destroyed && gameObject.activeInHierarchy;
            if (on && !live)
            {
                live = true;
                EngineLoop.Call(this, "OnEnable");
            }
            else if (!on && live)
            {
                live = false;
                EngineLoop.Call(this, "OnDisable");
            }
        }

        internal override Component Copy(GameObject owner)
        {
            var copy = (Behaviour)base.Copy(owner);
            copy.awoken = copy.live = copy.started = false;
            return copy;
        }

        internal override void OnDestroyed()
        {
            if (live)
            {
                live = false;
                EngineLoop.Call(this, "OnDisable");
            }
            if (awoken) EngineLoop.Call(this, "OnDestroy");
            base.OnDestroyed();
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.Start(new Coroutine { owner = this, routine = routine });
        public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            EngineLoop.invokes.Add(new EngineLoop.Invocation { owner = this, method = methodName, due = Time.time + time, rate = repeatRate });
        public void CancelInvoke() => EngineLoop.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
        public static void print(object message) => Debug.Log(message);
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            EngineLoop.roots.Add(this);
        }

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        internal void Refresh()
        {
            foreach (var c in components.ToArray()) (c as Behaviour)?.Refresh();
            foreach (var child in transform.children.ToArray()) child.gameObject.Refresh();
        }

        internal static bool constructing;

        public T AddComponent<T>() where T : Component, new()
        {
            constructing = true;
            T c;
            try { c = new T { gameObject = this }; }
            finally { constructing = false; }
            components.Add(c);
            (c as Behaviour)?.Refresh();
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => EngineLoop.Find(name, false);

        // Calls the method on each component, with the value when the method takes one.
        public void SendMessage(string methodName, object value)
        {
            bool received = false;
            // Inactive objects receive the message here too, unlike Unity, which sends no messages
            // to inactive objects.
            foreach (var c in components.ToArray()) received |= EngineLoop.Call(c, methodName, value) || EngineLoop.Call(c, methodName);
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        internal GameObject Clone(string cloneName)
        {
            var copy = new GameObject(cloneName) { activeSelf = false };
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (var c in components) if (c != transform) copy.components.Add(c.Copy(copy));
            foreach (var child in transform.children) child.gameObject.Clone(child.name).transform.SetParent(copy.transform, false);
            copy.SetActive(activeSelf);
            return copy;
        }

        internal override void OnDestroyed()
        {
            foreach (var child in transform.children.ToArray()) Destroy(child.gameObject);
            foreach (var c in components.ToArray()) Destroy(c);
            destroyed = true;
            if (transform.parent != null) transform.parent.children.Remove(transform);
            else EngineLoop.roots.Remove(this);
        }
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent { get => _parent; set => SetParent(value, true); }
        public int childCount => children.Count;

        // No rotation or scale enters the world position here.
        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (_parent != null) _parent.children.Remove(this);
            else EngineLoop.roots.Remove(gameObject);
            _parent = newParent;
            if (newParent != null) newParent.children.Add(this);
            else EngineLoop.roots.Add(gameObject);
            // Only the world position is kept; Unity's SetParent with worldPositionStays also
            // keeps world rotation and scale.
            if (worldPositionStays) position = world;
            gameObject.Refresh();
        }

        // A child by name or "A/B" path, inactive ones too.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        /// <summary>
        /// Adds to each stored Euler angle separately, whereas Unity composes the rotation in local
        /// space, so turns about several axes can end at other angles.
        /// </summary>
        public void Rotate(float x, float y, float z) =>
            eulerAngles = new Vector3(Wrap(eulerAngles.x + x), Wrap(eulerAngles.y + y), Wrap(eulerAngles.z + z));

        static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal readonly float until;
        public WaitForSeconds(float seconds) => until = Time.time + seconds;
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        /// <summary>
        /// There is no timeScale here, so unscaled time always equals scaled time.
        /// </summary>
        public static float unscaledTime => time;
    }

    /// <summary>
    /// The stand-in's own API, for the host and the tests: the frame loop, key releases, the root
    /// objects and the labels that OnGUI drew in the last frame.
    /// </summary>
    public static class EngineLoop
    {
        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public float due, rate;
        }

        public static readonly List<GameObject> roots = new List<GameObject>();
        public static readonly List<(Rect rect, string text, Color color)> labels = new List<(Rect, string, Color)>();
        public static bool quitting;
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<KeyCode> keysUp = new HashSet<KeyCode>(), releasedKeys = new HashSet<KeyCode>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        public static void ReleaseKey(KeyCode key) => releasedKeys.Add(key);
        internal static bool KeyUp(KeyCode key) => keysUp.Contains(key);

        public static List<GameObject> AllObjects() => roots.ToArray().SelectMany(Tree).ToList();
        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToArray().SelectMany(c => Tree(c.gameObject)));
        public static string PathOf(GameObject g) => g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;

        // An object by name or by the end of its "Parent/Child" path.
        public static GameObject Find(string path, bool inactiveToo) =>
            AllObjects().FirstOrDefault(g => (inactiveToo || g.activeInHierarchy) && ("/" + PathOf(g)).EndsWith("/" + path));

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            keysUp = releasedKeys;
            releasedKeys = new HashSet<KeyCode>();
            var behaviours = Live();
            foreach (var b in behaviours.Where(b => b.live && !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in behaviours.Where(b => b.live && b.started)) Call(b, "Update");
            foreach (var i in invokes.ToArray())
            {
                if (i.owner.destroyed) invokes.Remove(i);
                if (Time.time < i.due || !invokes.Contains(i)) continue;
                if (i.rate > 0) i.due += i.rate;
                else invokes.Remove(i);
                Call(i.owner, i.method);
            }
            foreach (var c in coroutines.ToArray()) if (Ready(c.routine.Current)) Step(c);
            labels.Clear();
            // OnGUI runs once per frame here; Unity calls it several times per frame, once for
            // each GUI event.
            foreach (var b in Live()) Call(b, "OnGUI");
            keysUp.Clear();
        }

        static List<Behaviour> Live() => AllObjects().SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.live).ToList();

        // A WWW is done once made, so it resumes in the next frame as null does.
        static bool Ready(object wait) => wait is WaitForSeconds w ? Time.time >= w.until : wait is not Coroutine c || c.done;

        internal static Coroutine Start(Coroutine c)
        {
            coroutines.Add(c);
            Step(c);
            return c;
        }

        // Runs the coroutine to its next yield; it ends with its object's deactivation or destruction.
        static void Step(Coroutine c)
        {
            try
            {
                c.done = c.owner.destroyed || !c.owner.gameObject.activeInHierarchy || !c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
            }
            if (c.done) coroutines.Remove(c);
        }

        // Calls a script's method by name, whatever its access, as Unity sends its messages.
        internal static bool Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name, args.Length);
            if (!methods.TryGetValue(key, out var method))
            {
                for (var t = key.Item1; t != null && method == null; t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[key] = method;
            }
            if (method == null) return false;
            try
            {
                // A text argument from the host or the Android side is read as the parameter's type.
                var types = method.GetParameters();
                for (int i = 0; i < args.Length; i++)
                    if (args[i] is string s && types[i].ParameterType != typeof(string))
                        args[i] = TypeDescriptor.GetConverter(types[i].ParameterType).ConvertFromInvariantString(s);
                method.Invoke(target, args);
            }
            catch (Exception e)
            {
                Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
            }
            return true;
        }
    }
}
