/*
 * First-jump rising state. It is entered after the ground-jump force from run, run-attack or
 * jump-attack, and directly by the boss explosion event. It switches to falling once vertical
 * velocity turns negative. A second press applies the air-jump force and moves to jump2State,
 * which allows no further jump.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanJump1State : IStickmanState
    {
        private StickmanController character;
        private PlayerMovement playerMovement;
        private Animator playerAnim;

        public StickmanJump1State(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }

        public void Update()
        {
            // Any negative vertical velocity leads to the fall state first, and landing is then
            // detected there.
            if (playerMovement.VerticleVelocity() < 0)
            {
                ToFallState();
            }
            else if (playerMovement.isGrounded && playerMovement.VerticleVelocity() < 0)
            {
                ToRunState();
            }
        }

        #region Transition State

        public void ToRunState()
        {
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;
            character.jumped1 = false;
            character.jumped2 = false;
        }

        public void ToFallState()
        {
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void ToJump2State()
        {

            playerAnim.SetTrigger(HashAnim.jump2HashAnim);
            character.CurrentState = character.jump2State;
            SoundManager.Instance.MakeSFXPlayerSound(2);
        }

        public void PointerDownJump()
        {
            playerMovement.AddForceOnAirJump();
            // Sets jumped2 before switching, so the fall state that follows refuses another jump.
            character.jumped2 = true;
            ToJump2State();
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        public void PointerDownAttack()
        {
            playerAnim.ResetTrigger(HashAnim.fallHashAnim);
            character.ToJumpAttackState();
        }

        public void PointerEndDrag()
        {
            // A swipe during the first jump triggers the movement flash, as in the run state.
            character.MakeFlash();
        }
        public void FinishAttackAnimation()
        {
        }
        #endregion

    }

}
