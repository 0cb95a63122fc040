// Stand-in for the Unity engine (UnityEngine.GameObject): an object of the scene holding a Transform and
// other components; activation drives Awake/OnEnable/OnDisable.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset, dontDestroyOnLoad;
        bool selfActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool asset)
        {
            this.name = name;
            isAsset = asset;
            Attach(new Transform());
            if (!asset) Engine.Register(this);
        }

        public Transform transform { get { return (Transform)components[0]; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any string is kept as the tag in this stub, whereas Unity throws when the tag is not one
        /// defined for the project.
        /// </summary>
        public string tag { get; set; } = "Untagged";

        /// <summary>
        /// Any int is kept as the layer here, while Unity takes only 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf { get { return selfActive; } }

        public bool activeInHierarchy { get { return !isAsset && !destroyed && ActiveChain; } }

        bool ActiveChain
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                    if (!t.gameObject.selfActive) return false;
                return true;
            }
        }

        public bool CompareTag(string tag) { return this.tag == tag; }

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }

        internal Component Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                    if (needed != null && GetComponent(needed) == null) AddComponent(needed);
            Component c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                if (!(transform is RectTransform) && t is RectTransform) transform.ReplaceWith(t);
                return transform;
            }
            Attach(c);
            Serialization.FillNulls(c, 0);
            if (c is Behaviour b && activeInHierarchy) Engine.Activate(b);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            return (T)(object)InChildren(typeof(T), includeInactive).FirstOrDefault();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return InChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        IEnumerable<Component> InChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !ActiveChain) yield break;
            foreach (Component c in components)
                if (type.IsInstanceOfType(c)) yield return c;
            foreach (Transform child in transform.children.ToList())
                foreach (Component c in child.gameObject.InChildren(type, includeInactive))
                    yield return c;
        }
    }
}
