using System.Collections.Generic;
using Common.Utilities;
using Inventory;
using UnityEngine;

namespace TowerFortune.Models
{
    /// <summary>
    /// The player's Tower Fortune progress; nextTimeReset is in DateTime ticks.
    /// </summary>
    [System.Serializable]
    public class TFUserData : SaveableClass
    {
        public int currentFloor;
        public int playCount;
        public List<Item> currentItems = new List<Item>();
        public long nextTimeReset;
        [SerializeField] private bool isLose;

        public bool IsLose { get { return isLose; } set { isLose = value; } }
    }
}
