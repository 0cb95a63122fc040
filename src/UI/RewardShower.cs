/*
 * Shows up to slotShowers.Count spin-wheel rewards in fixed slots and runs the caller's callback
 * when OK is pressed. Unused slots are hidden, and the panel activates itself at the end of
 * ShowReward.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI{
    public class RewardShower : MonoBehaviour {
        [SerializeField] protected List<RewardSlotShower> slotShowers;

        /// <summary>
        /// Starts as an empty lambda, but ShowReward may store a null here, which is why OkClicked
        /// checks it.
        /// </summary>
        protected System.Action onOkAction = ()=>{};
        protected virtual void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(Close, gameObject);
        }
        public virtual void ShowReward(List<SpinWheel.Model.SpinRewardItem> rewards, System.Action onOk)
        {
            // Too many rewards aborts before anything is shown or onOk is stored. For example, 4
            // rewards with 3 slots logs an error and returns.
            if (rewards.Count > slotShowers.Count)
            {
                Debug.LogError("Not Enough Slots to show");
                return;
            }
            for (int i = 0; i < rewards.Count; i++)
            {
                slotShowers[i].ShowReward(ScriptableObjectData.ItemDatabase.GetItemIcon(rewards[i].itemType, rewards[i].itemId), rewards[i].value);
            }

            for (int i = rewards.Count; i < slotShowers.Count; i++)
            {
                slotShowers[i].Enable(false);
            }

	    onOkAction = onOk;

            gameObject.SetActive(true);
        }
        public virtual void OkClicked()
        {
            if (onOkAction != null) { onOkAction(); }
            // The callback runs before the panel hides.
            Close();
        }
        public virtual void Close()
        {
            gameObject.SetActive(false);
        }
    }
}
