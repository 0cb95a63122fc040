// Stand-in for the Unity engine (UnityEngine.Collision2D): what a collision message receives; built by the engine
// host for one side of a contact, describing the other side.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(GameObject self, GameObject other)
        {
            gameObject = other;
            transform = other.transform;
            collider = other.GetComponent<Collider2D>();
            otherCollider = self.GetComponent<Collider2D>();
            rigidbody = other.GetComponentInParent<Rigidbody2D>();
        }

        public GameObject gameObject { get; private set; }
        public Transform transform { get; private set; }
        public Collider2D collider { get; private set; }
        public Collider2D otherCollider { get; private set; }
        public Rigidbody2D rigidbody { get; private set; }
    }
}
