// Stand-in for the Unity engine (UnityEngine.Collider2D, CircleCollider2D): shape values only; the host
// delivers contacts and triggers.
namespace UnityEngine
{
    public class Collider2D : Behaviour
    {
        [SerializeField] private bool m_IsTrigger;

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }
    }

    public sealed class CircleCollider2D : Collider2D
    {
        [SerializeField] private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }
    }
}
