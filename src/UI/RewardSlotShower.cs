/*
 * One reward slot made of an image and a count. ShowReward fills and reveals it, and Enable(false)
 * hides it when its slot is unused.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI{

    public class RewardSlotShower : MonoBehaviour {

        [SerializeField] private Image rewardImage;
        [SerializeField] private Text rewardValue;

        public void ShowReward(Sprite image, int value)
        {
            rewardImage.sprite = image;
            rewardValue.text = value.ToString();
            Enable(true);
        }

        public void Enable(bool isEnable)
        {
            gameObject.SetActive(isEnable);
        }
    }
}
