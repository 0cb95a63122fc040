/*
 * Second-jump state, reached from the first jump, from falling or from a jump attack. Jump presses
 * are ignored, so no third jump is possible. Update sends the hero to run when grounded and
 * falling, or to fall when airborne and falling. It stays put while vertical velocity is zero or
 * positive.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanJump2State : IStickmanState
    {
        private StickmanController character;
        private PlayerMovement playerMovement;
        private Animator playerAnim;

        public StickmanJump2State(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }

        public void Update()
        {
            if (true == playerMovement.isGrounded)
            {
                if (playerMovement.VerticleVelocity() < 0)
                    ToRunState();
            }
            else
            {
                if (playerMovement.VerticleVelocity() < 0)
                    ToFallState();
            }
        }

        #region Transition State

        public void ToRunState()
        {
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;
            // Resets both flags so the next takeoff can double jump again.
            character.jumped1 = false;
            character.jumped2 = false;
        }

        public void ToFallState()
        {
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownJump()
        {
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void PointerDownAttack()
        {
            // Attacks remain available here. Jump attack keeps the jump flags, so a jump press
            // during it still sees jumped2 set.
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
