using System.Collections;
using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// Drives the hero's Rigidbody2D: runs forward at currentSpeed, jumps and pushes by setting its
    /// vertical speed, and counts contacts with ground-tagged colliders for isGrounded.
    /// </summary>
    public class PlayerMovement : MonoBehaviour
    {
        public float runSpeed = 6f;
        [HideInInspector]
        public float currentSpeed;
        /// <summary>
        /// Refreshed from the ground contacts every physics step while enabled, so a value set from
        /// outside holds while this component is disabled.
        /// </summary>
        [HideInInspector]
        public bool isGrounded;

        [SerializeField]
        private string groundTag = "Ground";
        [SerializeField]
        private float groundJumpSpeed = 12f;
        [SerializeField]
        private float airJumpSpeed = 10f;
        [SerializeField]
        private float airAttackSpeed = 3f;
        [SerializeField]
        private float normalGravityScale = 3f;
        [SerializeField]
        private float flashSpeedFactor = 3f;
        [SerializeField]
        private float flashDuration = .2f;

        private Rigidbody2D rigid;
        private int groundContacts;
        private float flashFactor = 1;

        void Awake()
        {
            rigid = GetComponent<Rigidbody2D>();
            GameStateManager.speedyChanged += SpeedyCallback;
            GameStateManager.gameStateChanged += GameStateCallback;
        }

        void OnDestroy()
        {
            GameStateManager.speedyChanged -= SpeedyCallback;
            GameStateManager.gameStateChanged -= GameStateCallback;
        }

        void FixedUpdate()
        {
            isGrounded = groundContacts > 0;
            rigid.velocity = new Vector2(currentSpeed * flashFactor, rigid.velocity.y);
        }

        void OnCollisionEnter2D(Collision2D col)
        {
            if (col.gameObject.tag == groundTag)
                groundContacts++;
        }

        void OnCollisionExit2D(Collision2D col)
        {
            if (col.gameObject.tag == groundTag)
                groundContacts = Mathf.Max(0, groundContacts - 1);
        }

        void GameStateCallback(GameState state)
        {
            switch (state)
            {
                case GameState.START:
                    currentSpeed = runSpeed;
                    break;
                case GameState.LOSE:
                    currentSpeed = 0;
                    rigid.velocity = new Vector2(0, rigid.velocity.y);
                    break;
            }
        }

        /// <summary>
        /// Portals raise the speed by a factor; the base-speed event restores the run speed.
        /// </summary>
        void SpeedyCallback(float factor, bool isBaseSpeed)
        {
            currentSpeed = isBaseSpeed ? runSpeed : runSpeed * factor;
        }

        public float VerticleVelocity()
        {
            return rigid.velocity.y;
        }

        public void AddForceOnGroundJump()
        {
            rigid.velocity = new Vector2(rigid.velocity.x, groundJumpSpeed);
        }

        public void AddForceOnAirJump()
        {
            rigid.velocity = new Vector2(rigid.velocity.x, airJumpSpeed);
        }

        /// <summary>
        /// A small lift that holds the hero in the air while the air attack plays.
        /// </summary>
        public void AddForceOnAirAttack()
        {
            rigid.velocity = new Vector2(rigid.velocity.x, airAttackSpeed);
        }

        public void SetNormalGravityMultiplier(float multiplier)
        {
            rigid.gravityScale = normalGravityScale * multiplier;
        }

        /// <summary>
        /// Drops every ground contact so the hero counts as airborne until it touches ground again.
        /// </summary>
        public void ForceFalling()
        {
            groundContacts = 0;
            isGrounded = false;
        }

        /// <summary>
        /// A short dash: the forward speed is multiplied for flashDuration seconds.
        /// </summary>
        public IEnumerator MakeFlash()
        {
            flashFactor = flashSpeedFactor;
            yield return new WaitForSeconds(flashDuration);
            flashFactor = 1;
        }

        public bool IsKinematic
        {
            get { return rigid.isKinematic; }
            set { rigid.isKinematic = value; }
        }

        public float GravityScale
        {
            get { return rigid.gravityScale; }
            set { rigid.gravityScale = value; }
        }

        public Vector2 Velocity
        {
            get { return rigid.velocity; }
            set { rigid.velocity = value; }
        }
    }
}
