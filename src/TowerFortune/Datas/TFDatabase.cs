using System.Collections.Generic;
using Inventory;
using UnityEngine;

namespace TowerFortune.Datas
{
    /// <summary>
    /// Tower Fortune settings: the rewards of each floor, the cost to play on after a lost pick,
    /// the cost of a replay and the hours until the free play comes back.
    /// </summary>
    public class TFDatabase : ScriptableObject
    {
        [SerializeField] private List<TFFloorReward> floorRewardList = new List<TFFloorReward>();
        [SerializeField] private int numberFloor;
        [SerializeField] private int rewardPerRow;
        [SerializeField] private Item resourceToPlayOn;
        [SerializeField] private Item resourceToReset;
        [SerializeField] private int timeToReset;

        public List<TFFloorReward> FloorRewardList { get { return floorRewardList; } }
        public int NumberFloor { get { return numberFloor; } }
        public int RewardPerRow { get { return rewardPerRow; } }
        public Item ResourceToPlayOn { get { return resourceToPlayOn; } }
        public Item ResourceToReset { get { return resourceToReset; } }
        public int TimeToReset { get { return timeToReset; } }
    }
}
