/*
 * Lose panel for the TFManager run: the player can give up, spend the configured resource to play
 * on, or watch a video ad to play on. Close, confirm and back press are redirected to confirmation
 * popups published on MessageBroker, which PopupManager shows. The actual give-up or play-on
 * happens only from those popups' confirm callbacks or from a finished ad. A looping card-rotation
 * tween is built once in Awake, then resumed and paused as the panel is enabled and disabled.
 */
using Common.Utilities;
using Inventory;
using Assets.Scripts.UI.Common.Popups;
using DG.Tweening;
using Publish.Common.Popups;
using UI.Common.Popups;
using UniRx;
using UnityEngine;

namespace TowerFortune.Ui
{
    public class TFLosePanel : BasePopup
    {
        [SerializeField] private UnityEngine.UI.Text gemValue;
        [SerializeField] private RectTransform cardTransform;

        #region Cached

        private TFManager manager;

        #endregion

        private Tweener shakeTweener;

        protected override void Awake()
        {
            base.Awake();
            manager = Singleton<TFManager>.Instance;
            // Built once: an endless yoyo between the current rotation and 10 degrees on z, 0.7 s
            // each way. OnEnable and OnDisable only Play and Pause it.
            shakeTweener = cardTransform.DOLocalRotate(new Vector3(0f, 0f, 10), 0.7f)
                .SetLoops(-1, LoopType.Yoyo)
                .SetId("CardRotate");
        }

        /// <summary>
        /// Replaces BasePopup's OnEnable, so back press is registered here and points to the
        /// give-up confirmation instead of a plain close.
        /// </summary>
        void OnEnable()
        {
            Refresh();
            shakeTweener.Play();
            ApplicationHandler.AddBackPressListenner(ShowPopupGiveUpConfirm, gameObject);
        }

        void OnDisable()
        {
            shakeTweener.Pause();
        }

        private void ShowPopupGiveUpConfirm()
        {
            // The cancel action is null, so dismissing this confirmation leaves the lose panel
            // open.
            MessageBroker.Default.Publish(new ShowConfirmPopupEvent("You'll lost all reward if you give up!. \nAre you sure?", GiveUp, null));
        }

        private void ShowPlayOnConfirm()
        {
            var itemPlayOn = manager.GetDatabase().ResourceToPlayOn;
            // The text uses the resource's value, e.g. a ResourceToPlayOn value of 20 reads "Use
            // 20 Gem to play on?".
            MessageBroker.Default.Publish(new ShowConfirmPopupEvent(string.Format("Use {0} Gem to play on?", itemPlayOn.value),
                PlayOn, null));
        }

        private void GiveUp()
        {
            gameObject.SetActive(false);
            // The panel is hidden before OnGiveUp is called.
            manager.OnGiveUp();
        }

        private void Refresh()
        {
            gemValue.text = manager.GetDatabase().ResourceToPlayOn.value + string.Empty;
        }

        private void PlayOn()
        {
            var itemPlayOn = manager.GetDatabase().ResourceToPlayOn;
            // If the check fails, nothing happens: the panel stays open and no message is shown.
            if (GameInit.Instance.GameDataManager.PlayerInGameAsset.IsAssetAvailable(itemPlayOn))
            {
                // Charges the cost as a negative change of its value on its own id.
                GameInit.Instance.GameDataManager.PlayerInGameAsset.ModifyAsset(itemPlayOn.id, -itemPlayOn.value);
                MessageBroker.Default.Publish(new TFPlayOnEvent());
                gameObject.SetActive(false);
            }
        }

        public void ShowAds()
        {
            // Only the first callback is supplied; the other two are passed as null.
            Services.AdsManager.ShowVideoAds(OnWatchVideoComplete, null, null,
                "TowerFortune");
        }

        private void OnWatchVideoComplete()
        {
            // Same continue path as PlayOn but without charging. The play-on event is published
            // before the panel hides.
            MessageBroker.Default.Publish(new TFPlayOnEvent());
            gameObject.SetActive(false);
            AnalyticsManager.LogAdsShowSuccess(AnalyticsManager.adsTowerFortune);
        }

        /// <summary>
        /// Neither override calls base, so no ScreenCover hide is requested. The panel closes only
        /// through GiveUp, PlayOn or a finished ad.
        /// </summary>
        protected override void OnCloseClick()
        {
            ShowPopupGiveUpConfirm();
        }

        protected override void OnConfirmClicked()
        {
            ShowPlayOnConfirm();
        }
    }
}
