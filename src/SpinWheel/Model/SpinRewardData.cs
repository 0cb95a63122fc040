/*
 * Holds the designer-set spin wheel configuration: a free-chip delay and a list of reward groups,
 * each with a rate and candidate items. SpinWheel picks one item per group into a
 * SelectedSpinReward that carries the group's rate. It treats those rates as percentages, drawn
 * against a roll from 0 to 100.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SpinWheel.Model
{
    public class SpinRewardData : ScriptableObject
    {
        [SerializeField]
        private int delayForFreeChip;
        [SerializeField]
        private List<SpinRewardGroup> spineRewards;

        public List<SpinRewardGroup> SpineRewards
        {
            get
            {
                return spineRewards;
            }
        }

        /// <summary>
        /// SpinWheel adds this with DateTime.AddSeconds, so the value is in seconds.
        /// </summary>
        public int DelayForFreeChip
        {
            get
            {
                return delayForFreeChip;
            }
        }
    }

    [System.Serializable]
    public class SpinRewardGroup
    {
        [SerializeField]
        private float rate;
        [SerializeField]
        private List<SpinRewardItem> rewardGroup;

        public float Rate
        {
            get
            {
                return rate;
            }
        }

        public List<SpinRewardItem> RewardGroup
        {
            get
            {
                return rewardGroup;
            }
        }
    }
    
    /// <summary>
    /// Pairs one item chosen from a group with that group's rate; these pairs are what SpinWheel
    /// saves and places on the slots.
    /// </summary>
    [System.Serializable]
    public class SelectedSpinReward
    {
        [SerializeField]
        private float rate;
        [SerializeField]
        private SpinRewardItem rewardItem;

        public float Rate
        {
            get
            {
                return rate;
            }

            set
            {
                rate = value;
            }
        }

        public SpinRewardItem RewardItem
        {
            get
            {
                return rewardItem;
            }

            set
            {
                rewardItem = value;
            }
        }
    }
}
