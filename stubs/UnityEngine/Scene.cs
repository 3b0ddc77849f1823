// Stand-in for the Unity engine's scene objects and frame loop. It is not the engine: no rendering and no
// physics, only the members these scripts call, what a host needs to lay a scene out in code, and
// Engine.RunFrame, which runs one frame (Start, Update, due Invokes and coroutines, LateUpdate).
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string ownName;
        internal bool destroyed;

        // A component goes by its object's name.
        public string name
        {
            get => this is Component component ? component.gameObject.name : ownName;
            set => ownName = value;
        }

        public static implicit operator bool(Object obj) => obj is not null && !obj.destroyed;

        public static GameObject Instantiate(GameObject original) =>
            Instantiate(original, original.transform.position, original.transform.rotation, null);

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent)
        {
            GameObject copy = original.Copy(parent);
            copy.name = original.name + "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            copy.SetActive(original.activeSelf);
            return copy;
        }

        /// <summary>
        /// Marks the object, its subtree and their components as destroyed at once and unparents
        /// it, sending no OnDisable or OnDestroy. Unity's Destroy also takes components, waits
        /// until the end of the frame and sends both messages.
        /// </summary>
        public static void Destroy(GameObject obj)
        {
            if (obj is null)
                return;
            foreach (GameObject part in obj.Subtree())
            {
                part.destroyed = true;
                part.components.ForEach(component => component.destroyed = true);
            }
            obj.transform.Attach(null);
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            if (component is Behaviour behaviour)
            {
                Engine.behaviours.Add(behaviour);
                behaviour.Sync();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        /// <summary>
        /// Searches inactive children too, unlike Unity, whose GetComponentInChildren without
        /// includeInactive finds components only on active objects.
        /// </summary>
        public T GetComponentInChildren<T>() => Subtree().Select(part => part.GetComponent<T>()).FirstOrDefault(found => found != null);
        public T GetComponentInParent<T>() =>
            GetComponent<T>() ?? (transform.parent is null ? default : transform.parent.gameObject.GetComponentInParent<T>());

        public void SetActive(bool value)
        {
            activeSelf = value;
            Refresh();
        }

        // Gives every behaviour below this object the Awake, OnEnable or OnDisable that its new state calls for.
        internal void Refresh()
        {
            foreach (Behaviour behaviour in Subtree().SelectMany(part => part.components.OfType<Behaviour>()).ToList())
                behaviour.Sync();
        }

        internal IEnumerable<GameObject> Subtree() =>
            new[] { this }.Concat(transform.children.ToList().SelectMany(child => child.gameObject.Subtree()));

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Require(Receive(methodName, value), methodName, options);

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            Require(Subtree().Where(part => part.activeInHierarchy).ToList().Aggregate(false, (received, part) => part.Receive(methodName, value) | received),
                methodName, options);

        bool Receive(string methodName, object value) =>
            components.OfType<MonoBehaviour>().ToList().Aggregate(false, (received, behaviour) => Engine.Call(behaviour, methodName, value, out _) | received);

        void Require(bool received, string methodName, SendMessageOptions options)
        {
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver on " + name);
        }

        // Copies this object, its components' field values and its children, built inactive.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(name) { tag = tag, activeSelf = false };
            copy.transform.Attach(parent);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            foreach (Component component in components.Skip(1))
                copy.Attach(component.Copy());
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform).activeSelf = child.gameObject.activeSelf;
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        public bool CompareTag(string tag) => gameObject.tag == tag;

        /// <summary>
        /// A shallow field copy: references keep pointing at the original's objects. Unity's
        /// Instantiate instead redirects references within the copied hierarchy to the copies.
        /// </summary>
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        bool enabledSelf = true, awoken, live;
        internal bool started;

        public bool enabled
        {
            get => enabledSelf;
            set
            {
                enabledSelf = value;
                Sync();
            }
        }

        internal bool isLive => live && !destroyed;

        internal void Sync()
        {
            if (gameObject.activeInHierarchy && !awoken)
            {
                awoken = true;
                Engine.Call(this, "Awake", null, out _);
            }
            if (live != (enabled && gameObject.activeInHierarchy))
            {
                live = !live;
                Engine.Call(this, live ? "OnEnable" : "OnDisable", null, out _);
            }
        }

        internal override Component Copy()
        {
            Behaviour copy = (Behaviour)base.Copy();
            copy.awoken = copy.live = copy.started = false;
            return copy;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Returns nothing, unlike Unity's version, which returns a Coroutine.
        /// </summary>
        public void StartCoroutine(string methodName, object value)
        {
            Engine.Call(this, methodName, value, out object routine);
            Engine.Step(this, (IEnumerator)routine);
        }

        public void Invoke(string methodName, float time) => Engine.invokes.Add((this, methodName, Time.time + time));

        public static void print(object message) => Debug.Log(message);
    }

    public static class Engine
    {
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<(MonoBehaviour owner, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, int frame, float time)> coroutines = new List<(MonoBehaviour, IEnumerator, int, float)>();

        /// <summary>Empties the scene and restarts game time, as loading a new scene would.</summary>
        public static void NewScene()
        {
            behaviours.Clear();
            invokes.Clear();
            coroutines.Clear();
            // Unity keeps Time.time counting from the game's start and leaves timeScale as it was
            // across scene loads; here both are reset.
            Time.time = 0;
            Time.timeScale = 1;
        }

        /// <summary>Runs one frame of the given length in seconds.</summary>
        public static void RunFrame(float seconds = 1f / 30)
        {
            Time.frameCount++;
            Time.deltaTime = seconds * Time.timeScale;
            Time.time += Time.deltaTime;
            behaviours.RemoveAll(behaviour => behaviour.destroyed);
            foreach (Behaviour behaviour in behaviours.ToList())
            {
                if (behaviour.isLive && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start", null, out _);
                }
            }
            Each("Update");
            foreach (var invoke in invokes.Where(invoke => invoke.time <= Time.time).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.owner.destroyed)
                    Call(invoke.owner, invoke.methodName, null, out _);
            }
            foreach (var coroutine in coroutines.Where(due => due.frame < Time.frameCount && due.time <= Time.time).ToList())
            {
                coroutines.Remove(coroutine);
                if (coroutine.owner.gameObject.activeInHierarchy)
                    Step(coroutine.owner, coroutine.routine);
            }
            Each("LateUpdate");
        }

        static void Each(string methodName)
        {
            foreach (Behaviour behaviour in behaviours.ToList())
            {
                if (behaviour.isLive && behaviour.started)
                    Call(behaviour, methodName, null, out _);
            }
        }

        internal static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                coroutines.Add((owner, routine, Time.frameCount, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
        }

        // Calls the named method, public or not; a method with no parameter ignores the value.
        internal static bool Call(object target, string methodName, object value, out object result)
        {
            MethodInfo method = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            result = method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null,
                method.GetParameters().Length == 0 ? null : new[] { value }, null);
            return method != null;
        }
    }
}
