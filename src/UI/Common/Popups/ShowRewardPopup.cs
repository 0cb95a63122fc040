/*
 * Popup that lists reward items, growing a pool of ItemVisualUi views under a container as needed.
 * Callers set the data and then call Refresh; PopupManager calls Refresh one frame after showing
 * the popup.
 */
using System.Collections.Generic;
using Publish.Common;
using UnityEngine;
using Extensions;
using Inventory;

namespace UI.Common.Popups
{
    public class ShowRewardPopup : Publish.Common.Popups.BasePopup
    {
        [SerializeField]
        private RectTransform rewardContainer;
        [SerializeField]
        private List<ItemVisualUi> rewardUiList;
        [SerializeField]
        private GameObject rewardUiPrefab;

        private List<Item> rewardDataList = new List<Item>();

        /// <summary>
        /// Gathers the views already under the container once, at Awake. A null result is replaced
        /// by an empty list so Refresh can append to it.
        /// </summary>
        protected override void Init()
        {
            rewardUiList = rewardContainer.GetListComponent<ItemVisualUi>();
            if (rewardUiList == null)
            {
                rewardUiList = new List<ItemVisualUi>();
            }
        }

        public void SetRewardData(List<Item> rewardDataList)
        {
            // Keeps the caller's list by reference, not a copy.
            this.rewardDataList = rewardDataList;
        }

        public void Refresh()
        {
            // Views returned by TrashMan.AddMissingItem are appended to the pool before the loop
            // runs.
            rewardUiList.AddRange(TrashMan.AddMissingItem(rewardDataList, rewardUiList, rewardUiPrefab, rewardContainer, Vector3.one));
            var dataCount = rewardDataList.Count;
            for (var i = 0; i < rewardUiList.Count; i ++)
            {
                // Views beyond the data count are hidden, not destroyed. With 5 views and 3 items,
                // views 0 to 2 are filled and views 3 and 4 are hidden for reuse.
                rewardUiList[i].SetActive(i < dataCount);
                if (i >= dataCount) continue;
                rewardUiList[i].itemData = rewardDataList[i];
                rewardUiList[i].Refresh();
            }
        }
    }
}
