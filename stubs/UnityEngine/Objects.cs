// Stand-in for the Unity engine (4.x API), written for this project from what src/ calls: it is not
// Unity. Objects, components and their lifecycle; the player loop is in Host.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object obj)
        {
            Host.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            // Also searches inactive objects, unlike Unity, which returns only active ones.
            return Host.Objects.SelectMany(o => o.components).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// A copy of the original with its children, as a scene object, woken when active.
        /// </summary>
        public static GameObject Instantiate(GameObject original)
        {
            var copy = original.Copy(null);
            if (copy.activeInHierarchy)
            {
                copy.Wake();
            }
            return copy;
        }

        internal Object Clone()
        {
            return (Object)this.MemberwiseClone();
        }

        public override string ToString()
        {
            return this.name;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        private bool activeSelf = true;

        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            Host.objects.Add(this);
            this.AddComponent<Transform>();
        }

        public Transform transform
        {
            get { return (Transform)this.components[0]; }
        }

        public bool activeInHierarchy
        {
            get { return this.activeSelf && (this.transform.parent == null || this.transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            this.activeSelf = value;
            // Only Awake is sent, and only once per component; Unity also sends OnEnable on
            // activation and OnDisable on deactivation.
            if (this.activeInHierarchy)
            {
                this.Wake();
            }
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            this.components.Add(component);
            if (this.activeInHierarchy)
            {
                component.Awake();
            }
            return component;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)this.AddComponent(typeof(T));
        }

        public T GetComponent<T>()
        {
            return this.components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Calls the method of that name, public or not, on every component that has one.
        /// </summary>
        public void SendMessage(string methodName, object value = null)
        {
            // A component without the method is passed over silently, unlike Unity's default
            // SendMessage, which logs an error when no receiver exists.
            foreach (var component in this.components.ToList())
            {
                component.Call(methodName, value);
            }
        }

        internal void Wake()
        {
            foreach (var component in this.components.ToList())
            {
                component.Awake();
            }
            foreach (var child in this.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    child.gameObject.Wake();
                }
            }
        }

        internal GameObject Copy(Transform parent)
        {
            var copy = new GameObject(this.name) { layer = this.layer, activeSelf = this.activeSelf };
            copy.transform.parent = parent;
            copy.transform.localPosition = this.transform.localPosition;
            copy.transform.localScale = this.transform.localScale;
            foreach (var component in this.components.Skip(1))
            {
                // A shallow member copy: reference fields still point at the original's objects,
                // where Unity's Instantiate remaps references within the copied hierarchy to the
                // copies.
                var componentCopy = (Component)component.Clone();
                componentCopy.gameObject = copy;
                componentCopy.awoken = componentCopy.started = false;
                copy.components.Add(componentCopy);
            }
            foreach (var child in this.transform.children)
            {
                child.gameObject.Copy(copy.transform);
            }
            return copy;
        }
    }

    public class Component : Object
    {
        internal bool awoken;

        internal bool started;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return this.gameObject.transform; }
        }

        public override string name
        {
            get { return this.gameObject.name; }
            set { this.gameObject.name = value; }
        }

        public Rigidbody2D rigidbody2D
        {
            get { return this.GetComponent<Rigidbody2D>(); }
        }

        public T GetComponent<T>()
        {
            return this.gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return this.GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>
        /// The object's own components first, then its children's, depth first.
        /// </summary>
        public T[] GetComponentsInChildren<T>()
        {
            // Inactive children are included, unlike Unity's default, which skips them.
            return this.transform.SelfAndDescendants().SelectMany(t => t.gameObject.components)
                .Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            this.gameObject.SendMessage(methodName, value);
        }

        internal void Awake()
        {
            if (!this.awoken)
            {
                this.awoken = true;
                this.Call("Awake");
            }
        }

        /// <summary>
        /// Unity's messages: the nearest method of that name up the class chain, public or not.
        /// </summary>
        internal void Call(string methodName, object value = null)
        {
            const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (var type = this.GetType(); type != typeof(Component); type = type.BaseType)
            {
                var method = type.GetMethod(methodName, Flags);
                if (method != null)
                {
                    var arguments = method.GetParameters().Length == 0 ? null : new[] { value };
                    method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null);
                    return;
                }
            }
        }
    }

    public class Transform : Component
    {
        private Transform parentTransform;

        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition;

        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get { return this.parentTransform; }
            set
            {
                this.parentTransform?.children.Remove(this);
                this.parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// World position: the parents' positions plus the local one (no rotation or scale).
        /// </summary>
        public Vector3 position
        {
            get { return this.parent == null ? this.localPosition : this.parent.position + this.localPosition; }
            set { this.localPosition = this.parent == null ? value : value - this.parent.position; }
        }

        public Transform root
        {
            get { return this.parent == null ? this : this.parent.root; }
        }

        internal IEnumerable<Transform> SelfAndDescendants()
        {
            return new[] { this }.Concat(this.children.SelectMany(c => c.SelfAndDescendants()));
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
            Host.StartCoroutine(this, routine);
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    public class UnityException : Exception
    {
        public UnityException(string message)
            : base(message)
        {
        }
    }
}
