// Stand-in for the Unity engine's objects (not the engine): the base object, components, behaviours and
// scene lookups, written from what the game's scripts and the example call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Stand-in for the engine's base object: a name, and equal to null once destroyed.</summary>
    public class Object
    {
        /// <summary>Set once the object is gone; it then compares equal to null.</summary>
        internal bool destroyed;
        /// <summary>Set by Destroy; the object goes at the end of the frame.</summary>
        internal bool dying;

        /// <summary>The object's name.</summary>
        public string name { get; set; }

        /// <summary>Two objects are equal when they are the same one; a destroyed one equals null.</summary>
        public static bool operator ==(Object a, Object b) => a ? ReferenceEquals(a, b) : !b;

        /// <summary>The opposite of ==.</summary>
        public static bool operator !=(Object a, Object b) => !(a == b);

        /// <summary>True while the object exists and is not destroyed.</summary>
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        /// <summary>Destroys a game object (with its children) or a component at the end of the frame.</summary>
        public static void Destroy(Object o)
        {
            o.dying = true;
            Host.dying.Add(o);
        }

        /// <summary>Copies an object, its components' fields and its children; the copy is active and wakes at once.</summary>
        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
        {
            GameObject copy = Copy(original, null);
            copy.SetActive(true);
            copy.transform.position = position;
            copy.transform.eulerAngles = rotation.euler;
            Host.Wake();
            return copy;
        }

        private static GameObject Copy(GameObject original, Transform parent)
        {
            var copy = new GameObject(original.name) { tag = original.tag, layer = original.layer };
            copy.SetActive(original.active);
            copy.transform.position = original.transform.position;
            copy.transform.eulerAngles = original.transform.eulerAngles;
            copy.transform.parent = parent;
            foreach (Component part in original.components.Where(c => c is not Transform))
            {
                Component made = copy.AddComponent(part.GetType());
                for (Type type = part.GetType(); type != typeof(Component); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        field.SetValue(made, field.GetValue(part));
                    }
                }
            }
            foreach (Transform child in original.transform.children)
            {
                Copy(child.gameObject, copy.transform);
            }
            return copy;
        }

        /// <summary>The first component of type T on an active object.</summary>
        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        /// <summary>The components of type T on active objects, enabled or not.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object => Host.components.Where(c => c is T && c.gameObject.activeInHierarchy).Cast<T>().ToArray();

        /// <summary>Keeps a root object, with its children, across scene loads.</summary>
        public static void DontDestroyOnLoad(GameObject target)
        {
            target.kept = true;
        }
    }

    /// <summary>Stand-in for a part attached to a game object.</summary>
    public class Component : Object
    {
        /// <summary>Whether Awake and Start have run; kept here so that Instantiate does not copy them.</summary>
        internal bool awoken, started;

        /// <summary>The object this component is on.</summary>
        public GameObject gameObject { get; internal set; }

        /// <summary>The object's transform.</summary>
        public Transform transform => this.gameObject.transform;

        /// <summary>The object's tag.</summary>
        public string tag => this.gameObject.tag;

        /// <summary>The first component of type T on the same object.</summary>
        public T GetComponent<T>() => this.gameObject.GetComponent<T>();

        /// <summary>The components of type T on the same object, in the order added.</summary>
        public T[] GetComponents<T>() => this.gameObject.GetComponents<T>();
    }

    /// <summary>Stand-in for a component that can be turned off.</summary>
    public class Behaviour : Component
    {
        /// <summary>A disabled behaviour gets no Start and no Update.</summary>
        public bool enabled = true;
    }

    /// <summary>Stand-in for a script: its Awake, Start, Update and OnDestroy are found by name.</summary>
    public class MonoBehaviour : Behaviour
    {
    }

    /// <summary>Stand-in for an object in a scene: a name, tag, layer, transform and components.</summary>
    public class GameObject : Object
    {
        /// <summary>Components in the order added, the transform first.</summary>
        internal readonly List<Component> components = new List<Component>();
        /// <summary>Set by DontDestroyOnLoad.</summary>
        internal bool kept;
        internal bool active = true;

        /// <summary>The object's tag.</summary>
        public string tag = "Untagged";
        /// <summary>The object's physics layer.</summary>
        public int layer;

        /// <summary>Makes an object with the given components; with typeof(RectTransform) that is its transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Host.objects.Add(this);
            this.transform = (Transform)this.AddComponent(components.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (Type type in components.Where(t => t != typeof(RectTransform)))
            {
                this.AddComponent(type);
            }
        }

        /// <summary>The object's position, rotation and place in the hierarchy.</summary>
        public Transform transform { get; }

        /// <summary>Whether the object and all its parents are active.</summary>
        public bool activeInHierarchy => this.active && (this.transform.parent is null || this.transform.parent.gameObject.activeInHierarchy);

        /// <summary>Whether the object or a parent is to be destroyed at the end of the frame.</summary>
        internal bool doomed => this.dying || this.transform.parent is not null && this.transform.parent.gameObject.doomed;

        /// <summary>Turns the object on or off.</summary>
        public void SetActive(bool value)
        {
            this.active = value;
        }

        /// <summary>Adds a component of type T.</summary>
        public T AddComponent<T>() where T : Component => (T)this.AddComponent(typeof(T));

        /// <summary>Adds a component of the given type.</summary>
        public Component AddComponent(Type type)
        {
            var part = (Component)Activator.CreateInstance(type, true);
            part.gameObject = this;
            part.name = this.name;
            this.components.Add(part);
            Host.components.Add(part);
            return part;
        }

        /// <summary>The first component of type T.</summary>
        public T GetComponent<T>() => this.components.OfType<T>().FirstOrDefault();

        /// <summary>The components of type T in the order added.</summary>
        public T[] GetComponents<T>() => this.components.OfType<T>().ToArray();

        /// <summary>The first active object of that name.</summary>
        public static GameObject Find(string name) => Host.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        /// <summary>The first active object with that tag.</summary>
        public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();

        /// <summary>The active objects with that tag.</summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) => Host.objects.Where(o => o.activeInHierarchy && o.tag == tag).ToArray();
    }
}
