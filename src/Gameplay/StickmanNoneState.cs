/*
 * Idle state that ignores updates, input and animation callbacks; SwipeToFinishBoss uses it to
 * drop input while the hero is tweened to the camera. The constructor takes the controller only to
 * match the other states.
 */
using UnityEngine;
using Gameplay;

namespace Gameplay
{
    public class StickmanNoneState : IStickmanState
    {
        public StickmanNoneState(StickmanController stickmanController)
        {
        }

        public void Update()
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
