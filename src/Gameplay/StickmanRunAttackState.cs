/*
 * Ground attack state entered through ToRunAttackState. Update is empty, so the attack animation's
 * FinishAttackAnimation callback decides whether to run or fall. Attack presses chain another
 * random ground attack without leaving, and jump presses start the first jump.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanRunAttackState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanRunAttackState(StickmanController characterController)
        {
            character = characterController;
            playerMovement = character.playerMovement;
            playerAnim = character.anim;
        }

        public void Update()
        {
        }

        public void PointerDownSkill(int skill)
        {
            character.UseSkill(skill);
        }

        #region Transition State
        public void PointerDownJump()
        {
            playerMovement.AddForceOnGroundJump();
            // Marks the first jump as used before switching, so the jump1 state's next press is
            // the air jump.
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
            // Setting jumped1 makes leaving the ground count as the first jump, leaving one air
            // jump.
            character.jumped1 = true;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownAttack()
        {
            character.Attack();
        }

        public void PointerEndDrag()
        {
        }

        public void ToRunState()
        {
            character.CurrentState = character.runState;
            playerAnim.SetTrigger(HashAnim.runHashAnim);
        }

        public void FinishAttackAnimation()
        {
            // Grounded returns to run without resetting the jump flags. Airborne and falling goes
            // to fall; airborne and still rising keeps this state until the next callback.
            if (playerMovement.isGrounded)
            {
                ToRunState();
            }
            else
            {
                if (playerMovement.VerticleVelocity() < 0)
                    ToFallState();
            }
        }

        #endregion

    }

}
