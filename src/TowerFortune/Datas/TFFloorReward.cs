using System.Collections.Generic;
using Inventory;
using UnityEngine;

namespace TowerFortune.Datas
{
    /// <summary>
    /// The items a floor's cards are drawn from.
    /// </summary>
    [System.Serializable]
    public class TFFloorReward
    {
        [SerializeField] private List<Item> rewardList = new List<Item>();

        public List<Item> RewardList { get { return rewardList; } }
    }
}
