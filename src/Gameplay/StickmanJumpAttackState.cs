/*
 * Air attack state entered through ToJumpAttackState. Update is empty, so it is left only through
 * FinishAttackAnimation, a jump press, or an attack press while grounded. It reads and writes the
 * controller's jumped1 and jumped2 flags to decide which jump is still available.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanJumpAttackState : IStickmanState
    {
        StickmanController character;
        PlayerMovement playerMovement;
        Animator playerAnim;
        public StickmanJumpAttackState(StickmanController characterController)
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
            // Attack triggers are cleared first so they do not fire after the jump. With jumped1
            // clear a ground-strength jump is given, and with jumped1 set and jumped2 clear an air
            // jump. With both set, the press only clears the triggers.
            character.ResetAtkTrigger();

            if (!character.jumped1)
            {
                playerMovement.AddForceOnGroundJump();
                ToJump1State();
            }
            else
            {
                if (!character.jumped2)
                {
                    playerMovement.AddForceOnAirJump();
                    ToJump2State();
                }
            }

        }

        public void ToJump1State()
        {
            character.jumped1 = true;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.jump1HashAnim);
            character.CurrentState = character.jump1State;
            SoundManager.Instance.MakeSFXPlayerSound(2);
        }

        public void ToJump2State()
        {
            character.jumped1 = true;
            character.jumped2 = true;
            playerAnim.SetTrigger(HashAnim.jump2HashAnim);
            character.CurrentState = character.jump2State;
            SoundManager.Instance.MakeSFXPlayerSound(2);
        }

        public void ToFallState()
        {
            playerAnim.SetTrigger(HashAnim.fallHashAnim);
            character.CurrentState = character.fallState;
        }

        public void PointerDownAttack()
        {
            // When grounded, attack triggers are cleared and the state becomes run before
            // AirAttack runs. AirAttack is called in both cases and leaves the state as it is.
            if (playerMovement.isGrounded)
            {
                character.ResetAtkTrigger();
                ToRunState();
            }
            character.AirAttack();
        }

        public void PointerEndDrag()
        {
        }

        public void ToRunState()
        {
            character.jumped1 = false;
            character.jumped2 = false;
            playerAnim.SetTrigger(HashAnim.runHashAnim);
            character.CurrentState = character.runState;
        }

        public void FinishAttackAnimation()
        {
            // Grounded with zero or negative vertical velocity counts as landed and runs. Grounded
            // while rising, or airborne, goes to fall.
            if (playerMovement.isGrounded)
            {
                if (playerMovement.VerticleVelocity() <= 0)
                {
                    ToRunState();
                }
                else
                {
                    ToFallState();
                }
            }
            else
            {
                ToFallState();
            }
        }


        #endregion

    }

}
