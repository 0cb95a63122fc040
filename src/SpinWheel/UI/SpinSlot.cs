/*
 * One wheel segment that shows a reward's icon and amount; its sibling index is the position
 * SpinWheel turns into a stop angle.
 */
using UnityEngine;
using UnityEngine.UI;
using SpinWheel.Model;

namespace SpinWheel.UI
{
    public class SpinSlot : MonoBehaviour
    {
        [SerializeField]
        private Image rewardImage;
        [SerializeField]
        private Text rewardValue;
        [SerializeField]
        private float rate;
        [SerializeField]
        private SpinRewardItem reward;

        public void SetReward(SpinRewardItem rewardItem, float rate)
        {
            reward = rewardItem;
            this.rate = rate;
            // The icon is looked up by item type and id in the shared item database.
            rewardImage.sprite = ScriptableObjectData.ItemDatabase.GetItemIcon(rewardItem.itemType, rewardItem.itemId);
            rewardValue.text = rewardItem.value.ToString();
        }

        public int GetChildIndex()
        {
            return transform.GetSiblingIndex();
        }
    }
}
