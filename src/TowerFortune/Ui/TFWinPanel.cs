/*
 * Win panel showing the floor's reward item. Confirming hides it and asks TFManager to move to the
 * next floor.
 */
using Common.Utilities;
using Inventory;
using Publish.Common;
using Publish.Common.Popups;
using UnityEngine;

namespace TowerFortune.Ui
{
    public class TFWinPanel :BasePopup
    {
        [SerializeField] private ItemVisualUi itemVisualUi;
        /// <summary>
        /// Set this before the panel is enabled; OnEnable copies it into the item view.
        /// </summary>
        public Item reward;


        void OnEnable()
        {
            Refresh();
        }

        private void Refresh()
        {
            itemVisualUi.SetActive(true);
            itemVisualUi.itemData = reward;
            itemVisualUi.Refresh(true);
        }

        private void NextFloor()
        {
            gameObject.SetActive(false);
            Singleton<TFManager>.Instance.OnNextFloor();
        }

        protected override void OnConfirmClicked()
        {
            // base first requests the ScreenCover hide and runs any OnConfirmAction, and only then
            // does NextFloor deactivate the object.
            base.OnConfirmClicked();
            NextFloor();
        }
    }
}
