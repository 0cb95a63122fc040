/*
 * Extends the reward popup with a spin-again button that closes the popup and runs the callback
 * supplied with the latest rewards.
 */
using UI;
using System;
using UnityEngine;
using System.Collections.Generic;
using SpinWheel.Model;

namespace SpinWheel.UI
{
    public class SpinRewardShower : RewardShower
    {
        /// <summary>
        /// Starts as an empty action, so a click before any ShowReward call does nothing.
        /// </summary>
        private Action onSpinClicked = () => {};

        public void ShowReward(List<SpinRewardItem> rewards, Action onOk, Action onSpinNext)
        {
            ShowReward(rewards, onOk);
            onSpinClicked = onSpinNext;
        }

        public void OnSpinClicked()
        {
            Close();
            if(onSpinClicked != null)
            {
                onSpinClicked();
            }
        }
    }
}
