// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. A destroyed object equals null, as in Unity; the life cycle
// methods of a MonoBehaviour are called by name (see Engine).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        readonly int id = ++lastId;
        [NonSerialized] internal bool destroyed;

        public string name { get; set; } = "";

        public int GetInstanceID() => id;

        static bool Alive(Object o) => o is not null && !o.destroyed;

        public static implicit operator bool(Object o) => Alive(o);

        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => ReferenceEquals(this, other);

        public override int GetHashCode() => id;

        public static T Instantiate<T>(T original) where T : Object =>
            Engine.Instantiate(original as GameObject, null) as T;

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Engine.Instantiate(original as GameObject, position) as T;

        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.destroying.Add((GameObject)obj);

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).transform.root.gameObject.kept = true;

        /// <summary>The components of that type on active objects, in scene order.</summary>
        public static Object[] FindObjectsOfType(Type type) =>
            Engine.FindAll<Component>().Where(type.IsInstanceOfType).ToArray();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal bool prefab, kept;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (root) Engine.roots.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        internal bool InScene => !destroyed && !transform.root.gameObject.prefab && !Engine.building;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (InScene && activeInHierarchy) (component as Behaviour)?.Wake();
            return component;
        }

        /// <summary>Waking an object wakes it at once, inside the caller.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (!InScene) return;
            if (!was && activeInHierarchy) Engine.Wake(this);
            else if (was && !activeInHierarchy) Engine.Sleep(this);
        }

        /// <summary>Calls the method of that name on each awake script of this object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<Behaviour>().ToList())
                if (b.live) b.Send(methodName, value);
        }

        /// <summary>The first active object of that name in the scene.</summary>
        public static GameObject Find(string name) => Engine.ActiveObjects().FirstOrDefault(go => go.name == name);
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject { get => owner; internal set { owner = value; name = value.name; } }

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        [NonSerialized] internal bool awoken, live, started;
        bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!gameObject.InScene || !gameObject.activeInHierarchy) return;
                if (value) Wake();
                else Sleep();
            }
        }

        /// <summary>Awake the first time, then OnEnable when it becomes enabled and active.</summary>
        internal void Wake()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            if (isEnabled && !live && !destroyed && gameObject.activeInHierarchy)
            {
                live = true;
                Send("OnEnable");
                if (!started) Engine.starting.Add(this);
            }
        }

        internal void Sleep()
        {
            if (!live) return;
            live = false;
            Send("OnDisable");
        }

        internal void Send(string method, params object[] args)
        {
            if (this is MonoBehaviour) Engine.Call(this, method, args);
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine up to its first yield; it stops with this object.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform is null ? value : value - parentTransform.position;
        }

        /// <summary>Setting it keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                var world = position;
                if (parentTransform is null) Engine.roots.Remove(gameObject);
                else parentTransform.children.Remove(this);
                parentTransform = value;
                if (value is null) Engine.roots.Add(gameObject);
                else value.children.Add(this);
                position = world;
            }
        }

        internal Transform root => parentTransform is null ? this : parentTransform.root;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];
    }
}
