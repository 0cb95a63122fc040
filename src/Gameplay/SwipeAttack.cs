using UnityEngine;

namespace Gameplay
{
    /// <summary>
    /// The swipe party after a boss falls: every swipe is a hero attack, and the set number of
    /// swipes blows the boss up.
    /// </summary>
    public class SwipeAttack : MonoBehaviour
    {
        [SerializeField]
        private int swipeToExplose = 10;
        private int swipeCount;

        void OnDestroy()
        {
            UnsubscribeEvent();
        }

        public void SubscribeEvent()
        {
            swipeCount = 0;
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
            EasyTouch.On_SwipeEnd += On_SwipeEnd;
        }

        public void UnsubscribeEvent()
        {
            EasyTouch.On_SwipeEnd -= On_SwipeEnd;
        }

        void On_SwipeEnd(Gesture gesture)
        {
            ComponentCacher.Instance.StickmanController.AttackOnSwipe();
            ComponentCacher.Instance.CamFollow.ShakeOnHit();
            swipeCount++;
            // BOSSEXPLOSE makes GameStateManager unsubscribe this handler.
            if (swipeCount == swipeToExplose)
                ComponentCacher.Instance.GameStateManager.InvokeGameStateEvent(GameState.BOSSEXPLOSE);
        }
    }
}
