// Stand-in for the Unity engine (UnityEngine.Component): a part attached to a GameObject; the
// lookups forward to the GameObject.
namespace UnityEngine
{
    public class Component : Object
    {
        [System.NonSerialized] internal GameObject owner;

        public GameObject gameObject { get { return owner; } }

        public Transform transform { get { return owner.transform; } }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        internal override string GetName() { return owner != null ? owner.name : base.GetName(); }

        internal override void SetName(string value)
        {
            if (owner != null) owner.name = value;
            else base.SetName(value);
        }

        public bool CompareTag(string tag) { return owner.CompareTag(tag); }

        public T GetComponent<T>() { return owner.GetComponent<T>(); }

        public T GetComponentInChildren<T>(bool includeInactive = false) { return owner.GetComponentInChildren<T>(includeInactive); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return owner.GetComponentsInChildren<T>(includeInactive); }
    }
}
