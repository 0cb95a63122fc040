/*
 * State for a dead hero: input and transitions are ignored, and each Update checks for ground. On
 * touching ground it stops movement and opens the save-me canvas.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanDieState : IStickmanState
    {
        private StickmanController character;

        public StickmanDieState(StickmanController stickmanController)
        {
            character = stickmanController;
        }

        public void Update()
        {
            if (character.playerMovement.isGrounded)
            {
                HitGroundOnDie();
            }
        }

        public void OnTriggerEnter2D(Collider2D col)
        {
        }

        public void PointerDownAttack()
        {
        }

        public void PointerDownJump()
        {
        }

        public void PointerDownSkill(int skill)
        {
        }

        public void PointerEndDrag()
        {
        }

        void HitGroundOnDie()
        {
            character.playerMovement.enabled = false;
            // Clearing isGrounded keeps the next Update from opening the canvas again while
            // nothing sets the flag back.
            character.playerMovement.isGrounded = false;
            character.canvasController.InvokeSpecifyCanvas(EGameplayCanvas.SAVEME);
        }
        #region Transition State

        public void ToRunState()
        {

        }

        public void FinishAttackAnimation()
        {
        }
        #endregion

    }
}
