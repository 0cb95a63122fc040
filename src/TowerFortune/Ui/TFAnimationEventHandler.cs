/*
 * Animation event receivers that pass events on to the UniRx message broker: one publishes
 * TFChiaBai, which TFCanvas answers by dealing cards, and the other publishes TFKetThucChiaBai,
 * which turns input back on.
 */
using UnityEngine;

namespace TowerFortune.Ui
{
    public class TFAnimationEventHandler : MonoBehaviour
    {
        public void AnimationGatCanFinish()
        {
            Debug.Log("Chi bai di em");
            UniRx.MessageBroker.Default.Publish(new TFChiaBai());
        }

        public void HandlerFinishShowCard()
        {
            Debug.Log("Chi bai xong roi");
            UniRx.MessageBroker.Default.Publish(new TFKetThucChiaBai());
        }
    }
}
