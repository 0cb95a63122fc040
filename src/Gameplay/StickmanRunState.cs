/*
 * Default ground state. It watches for walking off an edge and turns a jump press into the first
 * ground jump, an attack press into a run attack and a swipe end into a flash. Skills pass through
 * to the controller.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanRunState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanRunState(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }
        public void Update()
        {
            // Falling while not grounded means the hero left an edge without jumping.
            if (playerMovement.VerticleVelocity() < 0 && !playerMovement.isGrounded)
            {
                ToFallState();
            }
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        #region Transition State
        public void PointerDownJump()
        {
            playerMovement.AddForceOnGroundJump();
            character.jumped1 = true;
            ToJump1State();
        }

        public void ToJump1State()
        {
            playerAnim.SetTrigger(HashAnim.jump1HashAnim);
            character.CurrentState = character.jump1State;
            SoundManager.Instance.MakeSFXPlayerSound(2);
        }

        public void ToFallState()
        {
            // jumped1 is set so an edge drop counts as the first jump; the fall state then allows
            // only the air jump.
            character.jumped1 = true;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownAttack()
        {
            character.ToRunAttackState();
        }

        public void PointerEndDrag()
        {
            character.MakeFlash();
        }

        /// <summary>
        /// Already running, so there is nothing to do.
        /// </summary>
        public void ToRunState()
        {
        }
        public void FinishAttackAnimation()
        {
        }

        #endregion

    }

}
