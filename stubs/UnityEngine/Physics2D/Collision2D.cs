// Stand-in for the Unity engine (UnityEngine.Collision2D): what a collision message receives; built by the engine
// host for one side of a contact, describing the other side.
namespace UnityEngine
{
    public class Collision2D
    {
        internal Collision2D(GameObject other)
        {
            gameObject = other;
        }

        public GameObject gameObject { get; private set; }
    }
}
