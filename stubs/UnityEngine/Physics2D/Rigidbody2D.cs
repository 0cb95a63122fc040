// Stand-in for the Unity engine (UnityEngine.Rigidbody2D, Physics2D, RigidbodyType2D): a body moved by its
// velocity each fixed step, with gravity on dynamic bodies; no collision solving (the host delivers contacts).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Simulate adds gravity times gravityScale times dt to each dynamic body's velocity, then
    /// moves each simulated non-static body's transform by velocity times dt; nothing collides.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic = 0,
        Kinematic = 1,
        Static = 2
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0f, -9.81f);
    }

    public sealed class Rigidbody2D : Component
    {
        [SerializeField] private RigidbodyType2D m_BodyType;
        [SerializeField] private float m_GravityScale = 1f;
        [SerializeField] private bool m_Simulated = true;
        [NonSerialized] private Vector2 linearVel;

        public Vector2 velocity
        {
            get { return linearVel; }
            set { linearVel = value; }
        }

        public bool isKinematic
        {
            get { return m_BodyType == RigidbodyType2D.Kinematic; }
            set { m_BodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }
        }

        public float gravityScale
        {
            get { return m_GravityScale; }
            set { m_GravityScale = value; }
        }

        internal static void Simulate(float dt)
        {
            foreach (Rigidbody2D body in FindObjectsOfType<Rigidbody2D>())
            {
                if (!body.m_Simulated || body.m_BodyType == RigidbodyType2D.Static)
                {
                    continue;
                }
                if (body.m_BodyType == RigidbodyType2D.Dynamic)
                {
                    body.linearVel += Physics2D.gravity * body.m_GravityScale * dt;
                }
                Transform t = body.transform;
                t.position = t.position + new Vector3(body.linearVel.x * dt, body.linearVel.y * dt, 0f);
            }
        }
    }
}
