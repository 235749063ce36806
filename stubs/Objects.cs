// Stand-in for Unity's objects: GameObject, components, behaviours, coroutines and the
// attributes the scripts carry. Parenting only nests activity; positions are world positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>Destroys a GameObject at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.Doomed.Add((GameObject)obj);

        /// <summary>
        /// Any object, child or not, is flagged here; Unity accepts only root objects and warns for
        /// others.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).KeptOnLoad = true;

        /// <summary>Copies the name and pose; the prefabs here are blank art with no components.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }
    }

    public class GameObject : Object
    {
        internal readonly List<Component> Components = new List<Component>();
        internal bool KeptOnLoad, Destroyed;
        private bool _active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.Live.Add(this);
        }

        public Transform transform { get; }
        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent?.gameObject.activeInHierarchy ?? true);
        internal bool Kept => KeptOnLoad || (transform.parent?.gameObject.Kept ?? false);

        /// <summary>
        /// A name with slashes is compared as a whole here; Unity reads it as a path through the
        /// hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.Live.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            var component = Attach(new T());
            if (component is Behaviour b && !Engine.Loading && activeInHierarchy)
                Engine.Wake(b);
            return component;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            component.Id = Engine.NextId++;
            Components.Add(component);
            return component;
        }

        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        /// <summary>Wakes or disables the behaviours of this object and its children that change.</summary>
        public void SetActive(bool value)
        {
            if (_active == value)
                return;
            var family = Engine.Live.Where(o => o.IsIn(this)).ToList();
            var before = family.Select(o => o.activeInHierarchy).ToList();
            _active = value;
            if (Engine.Loading)
                return;
            for (var i = 0; i < family.Count; i++)
                if (family[i].activeInHierarchy != before[i])
                    foreach (var b in family[i].Components.OfType<Behaviour>().ToList())
                        if (value)
                            Engine.Wake(b);
                        else
                            Engine.Sleep(b);
        }

        private bool IsIn(GameObject ancestor)
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject == ancestor)
                    return true;
            return false;
        }
    }

    public class Component : Object
    {
        internal int Id;
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Transform : Component
    {
        public Vector3 position { get; set; }
        public Quaternion rotation { get; set; } = Quaternion.identity;
        public Vector3 localPosition { get => position; set => position = value; }
        public Quaternion localRotation { get => rotation; set => rotation = value; }
        public Vector3 forward => rotation * new Vector3(0, 0, 1);
        public Transform parent { get; private set; }

        public void SetParent(Transform parent) => this.parent = parent;
        public void Translate(Vector3 translation) => position += rotation * translation;
    }

    public class Behaviour : Component
    {
        internal bool Awoken, Started;
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                if (!value && gameObject.activeInHierarchy)
                    Engine.Sleep(this);
                _enabled = value;
                if (value && Awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine(this, routine);
            Engine.Coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void StopCoroutine(Coroutine routine) => Engine.Coroutines.Remove(routine);

        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>Steps once when started, then once a frame after Update (only yield null is used).</summary>
    public class Coroutine
    {
        internal readonly MonoBehaviour Owner;
        internal readonly int Since = Engine.Frame;
        private readonly IEnumerator _routine;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            _routine = routine;
        }

        internal void Step()
        {
            try
            {
                if (_routine.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Engine.Log(e);
            }
            Engine.Coroutines.Remove(this);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class DefaultExecutionOrder : Attribute
    {
        public DefaultExecutionOrder(int order) => this.order = order;
        public int order { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is dropped, and AddComponent never reads this attribute; Unity adds the
        /// required component when the script is added.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAs : Attribute
    {
        public FormerlySerializedAs(string oldName)
        {
        }
    }
}
