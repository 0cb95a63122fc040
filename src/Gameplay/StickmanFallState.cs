/*
 * Descending airborne state. Update returns to running on landing, and a jump press performs the
 * second jump if it is still available. An attack press starts a jump attack, and skills pass
 * through to the controller.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanFallState : IStickmanState
    {
        private StickmanController character;
        private PlayerMovement playerMovement;
        private Animator playerAnim;

        public StickmanFallState(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }

        public void Update()
        {
            // Landing needs both ground contact and zero or negative vertical velocity, so a body
            // still moving up is not treated as landed.
            if (playerMovement.isGrounded && playerMovement.VerticleVelocity() <= 0)
            {
                ToRunState();
            }
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        #region Transition State

        public void ToRunState()
        {
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;
            // Landing resets both jump flags, restoring the full double jump.
            character.jumped1 = false;
            character.jumped2 = false;
        }

        public void PointerDownJump()
        {
            // Only jumped2 is checked. Dropping off a ledge or falling after a first jump both
            // leave it clear, so one air jump is allowed; after a second jump the press does
            // nothing.
            if (!character.jumped2)
            {
                playerMovement.AddForceOnAirJump();
                ToJump2State();
            }
        }

        public void ToJump2State()
        {
            character.jumped1 = true;
            character.jumped2 = true;
            playerAnim.SetTrigger(HashAnim.jump2HashAnim);
            character.CurrentState = character.jump2State;
            SoundManager.Instance.MakeSFXPlayerSound(2);
        }

        public void PointerDownAttack()
        {
            // The fall trigger is reset so it cannot pull the animator back into falling once the
            // attack starts.
            playerAnim.ResetTrigger(HashAnim.fallHashAnim);
            character.ToJumpAttackState();
        }

        public void PointerEndDrag()
        {
        }
        public void FinishAttackAnimation()
        {
        }
        #endregion

    }

}
