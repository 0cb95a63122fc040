/*
 * Singleton that owns the tower game's persistent state: a database loaded from a resource path,
 * and the player's progress, which is written to a data file after each change. A run moves floor
 * by floor: OnPlayTF starts it at floor 1, SaveReward banks each picked item and OnNextFloor
 * advances and announces either a new floor or the end, while SetLose, OnGiveUp and OnClaimReward
 * end it. CheckAndReset clears a lost run and, once the reset time passes with no floor in
 * progress, sets the play count back to zero so the next run is free again. The UI reacts through
 * messages on the UniRx broker.
 */
using System.Collections.Generic;
using Inventory;
using UnityEngine;

namespace TowerFortune
{
    public class TFManager : Common.Utilities.Singleton<TFManager>
    {
        private Datas.TFDatabase database;
        private Models.TFUserData userData;
        private string rewardDataPath = "TowerFortune/TFDatabase";
        private string userDataPath = "/TF.dat";

        private void Awake()
        {
            LoadData();
        }

        public Datas.TFDatabase GetDatabase()
        {
            return database;
        }

        private void LoadData()
        {
            // A missing save file yields null, so a fresh TFUserData takes its place with default
            // values.
            database = Common.Utilities.Utilities.LoadScriptableObject<Datas.TFDatabase>(rewardDataPath);
            userData =
                Common.Utilities.SaveLoadDataFileHeler.LoadPlayerResourceFromFile<Models.TFUserData>(userDataPath);
            if (userData == null)
            {
                userData = new Models.TFUserData();
            }

            // Runs after userData exists, so a lost run or an elapsed reset is applied as soon as
            // the manager wakes.
            CheckAndReset();
        }
        
        private void SaveUserData()
        {
            Common.Utilities.SaveLoadDataFileHeler.SaveDataToFile(userData, userDataPath);
        }

        /// <summary>
        /// Draws RewardPerRow items at random from the floor's list with replacement, so the same
        /// entry can appear more than once; with RewardPerRow above zero, an empty list or a floor
        /// outside FloorRewardList makes the indexing throw.
        /// </summary>
        public List<Item> GetFloorReward(int floor)
        {
            var rewardList = database.FloorRewardList[floor].RewardList;
            var rewardSize = rewardList.Count;
            var rewardPerRow = database.RewardPerRow;
            var randomItems = new List<Item>();
            for (var i = 0; i < rewardPerRow; i++)
            {
                randomItems.Add(rewardList[Random.Range(0, rewardSize)]);
            }

            return randomItems;
        }

        public int CurrentFloor()
        {
            return userData.currentFloor;
        }

        public int PlayCount()
        {
            return userData.playCount;
        }

        public List<Item> CurrentReward()
        {
            return userData.currentItems;
        }

        public bool IsFirstTimePlay()
        {
            return userData.currentFloor == 0 && userData.playCount == 0;
        }

        public bool IsPlaying()
        {
            if (userData.currentFloor > 0)
            {
                userData.currentFloor = 0;
                userData.IsLose = false;
                SaveUserData();
            }
            return false;
        }

        public void SaveReward(Item reward)
        {
            // Rewards are matched on item type plus GetId: a match adds to its value, otherwise a
            // new Item copies the reward's fields. Example: holding 5 of an item and picking 3
            // more leaves one entry of 8.
            if (!userData.currentItems.Exists(item => item.itemType == reward.itemType && item.GetId() == reward.GetId()))
            {
                userData.currentItems.Add(new Item { itemType = reward.itemType, id = reward.id, powerUp = reward.powerUp, value = reward.value });
            }
            else
            {
                Item rewardInList = userData.currentItems.Find(item => item.itemType == reward.itemType && item.GetId() == reward.GetId());
                rewardInList.value += reward.value;
            }

            SaveUserData();
        }

        public void OnClaimReward()
        {
            // Hands the banked items to the inventory, then empties the list, ends the run and
            // starts a new reset wait; playCount is left as is, so later runs keep costing until
            // that wait ends.
            Common.Utilities.Singleton<InventoryManager>.Instance.AddResources(userData.currentItems, false);
            userData.currentItems = new List<Item>();
            userData.currentFloor = 0;
            // The deadline is the current tick count plus TimeToReset multiples of
            // TimeHelper.OneHour.
            userData.nextTimeReset = System.DateTime.Now.Ticks + TimeHelper.OneHour * database.TimeToReset;
            userData.IsLose = false;
            SaveUserData();
        }

        public void OnGiveUp()
        {
            userData.currentItems = new List<Item>();
            userData.currentFloor = 0;
            userData.nextTimeReset = System.DateTime.Now.Ticks + TimeHelper.OneHour * database.TimeToReset;
            userData.IsLose = false;
            SaveUserData();
            // Published after saving, so listeners see the cleared state; TFCanvas answers by
            // returning to the main canvas.
            UniRx.MessageBroker.Default.Publish(new TFGiveUpEvent());
        }

        public void SetLose()
        {
            userData.IsLose = true;
            SaveUserData();
        }

        /// <summary>
        /// The floor is saved before the announcement, so a handler that reads CurrentFloor sees
        /// the new value. Example: with NumberFloor 5, leaving floor 4 gives 5 and the game ends,
        /// while leaving floor 3 gives 4 and a new floor starts.
        /// </summary>
        public void OnNextFloor()
        {
            userData.currentFloor++;
            SaveUserData();
            if(userData.currentFloor >= database.NumberFloor)
                UniRx.MessageBroker.Default.Publish(new TFFinishGame());
            else
                UniRx.MessageBroker.Default.Publish(new TFStartNewFloor());
        }

        public void CheckAndReset()
        {
            var nextTimeReset = userData.nextTimeReset;
            var curTime = System.DateTime.Now.Ticks;
            // The floor is captured before the lose branch sets it to zero, so a lost run on floor
            // 3 is cleared in this call but the timed reset waits for a later call.
            var floor = userData.currentFloor;
            
            if (userData.IsLose)
            {
                userData.currentItems = new List<Item>();
                userData.currentFloor = 0;
                userData.IsLose = false;
                SaveUserData();
            }
            // A timed reset needs both no floor in progress and a passed deadline; it also sets
            // playCount to 0, which makes IsFirstTimePlay true again.
            if (floor <= 0 && nextTimeReset < curTime)
            {
                nextTimeReset = curTime + TimeHelper.OneHour * database.TimeToReset;
                userData.nextTimeReset = nextTimeReset;
                userData.currentItems = new List<Item>();
                userData.playCount = 0;
                userData.currentFloor = 0;
                userData.IsLose = false;
                SaveUserData();
            }
        }

        public void OnPlayTF()
        {
            // Every run starts at floor 1, which also makes IsFirstTimePlay false until the next
            // reset.
            userData.currentFloor = 1;
            userData.playCount += 1;
            SaveUserData();
        }
    }
}
