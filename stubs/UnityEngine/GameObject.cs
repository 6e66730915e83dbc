// A plain stand-in for the Unity engine, written from the scripts' calls: GameObject, Component,
// Behaviour and MonoBehaviour with its coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isPrefab;
        internal bool keepOnLoad;
        bool active = true;

        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject(string name) : this(name, false) { }

        /// <summary>Unity's form; a RectTransform in the list makes the object a UI object.</summary>
        public GameObject(string name, params Type[] types) : this(name, types.Contains(typeof(RectTransform)))
        {
            foreach (Type type in types.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        internal GameObject(string name, bool ui, bool inScene = true)
        {
            this.name = name;
            transform = ui ? new RectTransform() : new Transform();
            transform.Attach(this);
            components.Add(transform);
            if (inScene) Engine.Register(this);
        }

        /// <summary>Host only: an object that is not in the scene, for Instantiate to copy.</summary>
        public static GameObject CreatePrefab(string name, bool ui = false) => new GameObject(name, ui, false) { isPrefab = true };

        internal bool inScene => !Engine.Root(this).isPrefab && !destroyed;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && inScene && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Engine.version++;
            if (value) Engine.Awake(this);
            else Engine.StopInactiveCoroutines();
        }

        internal void SetActiveSilently(bool value) => active = value;

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.Attach(this);
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public bool CompareTag(string otherTag) => tag == otherTag;

        /// <summary>Calls the named method on every script of this object, as an animation event does.</summary>
        public void SendMessage(string methodName)
        {
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(script, methodName);
        }

        /// <summary>
        /// Matches on the name alone, so a path such as "Parent/Child" finds nothing here; Unity's
        /// Find follows a name with slashes through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that no object has gives null here, even if Unity would not know that tag; Unity
        /// throws for an undefined tag.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.Objects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; private set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        internal bool awoken, started;

        internal void Attach(GameObject owner) => gameObject = owner;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string otherTag) => gameObject.CompareTag(otherTag);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool isEnabled = true;
        public bool enabled { get => isEnabled; set { isEnabled = value; Engine.version++; } }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int wakeFrame;
        internal double wakeTime;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutine(routine);
    }
}
