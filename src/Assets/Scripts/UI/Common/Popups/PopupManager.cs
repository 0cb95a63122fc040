/*
 * Shows popups in answer to request structs received on UniRx's MessageBroker. On the first
 * request of a type, the popup is spawned through TrashMan from prefix_path plus that type's
 * serialized path, parented to GameMainCanvas and cached, so later requests reuse the same
 * instance. Each handler then asks ScreenCover to animate the popup in and copies the event's text
 * and callbacks onto its component. All subscriptions live in one CompositeDisposable: it is
 * created in Awake, filled in OnEnable and cleared in OnDisable. Requests published while the
 * manager is disabled are therefore never shown.
 */
using Common.Utilities;
using Extensions;
using Publish.Common.Popups;
using UI.Common.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI.Common.Popups
{
    public class PopupManager : Singleton<PopupManager>
    {
        /// <summary>
        /// Joined to each path below by plain string concatenation, so it must end with the path
        /// separator.
        /// </summary>
        [SerializeField]
        private string prefix_path = "Prefabs/Popups/";
        
        [Space(10)]
        [SerializeField]
        private string messagePopupPath;
        [SerializeField]
        private string confirmPopupPath;
        [SerializeField]
        private string rewardPopupPath;
        [SerializeField]
        private string tfFirstPopupPath;
        [SerializeField]
        private string rankRewardPopup;

        /// <summary>
        /// Cached popup instances, null until the first request of their type. Unity's overloaded
        /// null check also treats a destroyed instance as null, so a destroyed popup is spawned
        /// again on the next request.
        /// </summary>
        private RectTransform messagePopupRectTransform; 
        private RectTransform confirmPopupRectTransform; 
        private RectTransform rewardPopupRectTransform; 
        private RectTransform tfFirstPopupRectTransform;
        private RectTransform rankRewardPopupRectTransform;

        /// <summary>
        /// Holds the broker subscriptions and the one-frame refresh timers. Clear disposes them but
        /// leaves the container usable, so the next OnEnable can add to it again.
        /// </summary>
        private CompositeDisposable disposable;

        void Awake()
        {
            disposable = new CompositeDisposable();
        }

        void OnEnable()
        {
            MessageBroker.Default.Receive<ShowMessagePopupEvent>().Subscribe(OnShowMessagePopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowConfirmPopupEvent>().Subscribe(OnShowConfirmPopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowRewardPopupEvent>().Subscribe(OnShowRewardPopup).AddTo(disposable);
            MessageBroker.Default.Receive<ShowRankRewardPopupEvent>().Subscribe(OnShowRankRewardPopupEvent).AddTo(disposable);
            MessageBroker.Default.Receive<ShowTowerFortuneFirstPopup>().Subscribe(OnShowTFFirstPopup).AddTo(disposable);
        }

        private void OnShowRankRewardPopupEvent(ShowRankRewardPopupEvent @event)
        {
            if (rankRewardPopupRectTransform == null)
            {
                rankRewardPopupRectTransform = TrashMan.spawn(prefix_path + rankRewardPopup).GetComponent<RectTransform>();
                rankRewardPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                // Places the popup at the canvas origin after reparenting.
                rankRewardPopupRectTransform.localPosition = Vector3.zero;
            }
            // The rank reward prefab must carry a ShowRewardPopup component for this lookup and
            // the calls below.
            var rewardPopup = rankRewardPopupRectTransform.GetComponent<ShowRewardPopup>();
            ScreenCover.ShowUiElement(new UiElementShowUp(rankRewardPopupRectTransform));
            rewardPopup.SetRewardData(@event.rewardList);
            rewardPopup.SetContent(@event.message);
            // Refresh runs one frame later rather than now. The timer is added to disposable, so
            // disabling the manager within that frame cancels the refresh.
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                rewardPopup.Refresh();
            }).AddTo(disposable);
        }

        private void OnShowTFFirstPopup(ShowTowerFortuneFirstPopup @event)
        {
            if (tfFirstPopupRectTransform == null)
            {
                tfFirstPopupRectTransform = TrashMan.spawn(prefix_path + tfFirstPopupPath).GetComponent<RectTransform>();
                tfFirstPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                tfFirstPopupRectTransform.localPosition = Vector3.zero;
            }
            // No event data is copied here: this popup shows only what its prefab contains.
            ScreenCover.ShowUiElement(new UiElementShowUp(tfFirstPopupRectTransform));
        }

        private void OnShowRewardPopup(ShowRewardPopupEvent @event)
        {
            if (rewardPopupRectTransform == null)
            {
                rewardPopupRectTransform = TrashMan.spawn(prefix_path + rewardPopupPath).GetComponent<RectTransform>();
                rewardPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                rewardPopupRectTransform.localPosition = Vector3.zero;
            }
            var rewardPopup = rewardPopupRectTransform.GetComponent<ShowRewardPopup>();
            ScreenCover.ShowUiElement(new UiElementShowUp(rewardPopupRectTransform));
            rewardPopup.SetRewardData(@event.rewardList);
            rewardPopup.SetContent(@event.message);
            // Assigned directly, so it replaces any confirm action left from an earlier show of
            // the same instance.
            rewardPopup.OnConfirmAction = @event.confirmAction;
            Observable.TimerFrame(1).Subscribe((l) =>
            {
                rewardPopup.Refresh();
            }).AddTo(disposable);
        }

        private void OnShowConfirmPopup(ShowConfirmPopupEvent @event)
        {
            if (confirmPopupRectTransform == null)
            {
                confirmPopupRectTransform = TrashMan.spawn(prefix_path + confirmPopupPath).GetComponent<RectTransform>();
                confirmPopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                confirmPopupRectTransform.localPosition = Vector3.zero;
            }
            // Confirm and message popups need only the BasePopup API: content text and the two
            // callbacks.
            var popup = confirmPopupRectTransform.GetComponent<BasePopup>();
            ScreenCover.ShowUiElement(new UiElementShowUp(confirmPopupRectTransform));
            popup.SetContent(@event.message);
            popup.OnConfirmAction = @event.confirmAction;
            // Both callbacks are overwritten on every show. A null cancelAction means closing runs
            // no callback.
            popup.OnCancelAction = @event.cancelAction;
        }

        private void OnShowMessagePopup(ShowMessagePopupEvent @event)
        {
            if (messagePopupRectTransform == null)
            {
                messagePopupRectTransform = TrashMan.spawn(prefix_path + messagePopupPath).GetComponent<RectTransform>();
                messagePopupRectTransform.SetParentAndResetTransform(GameMainCanvas.Instance);
                messagePopupRectTransform.localPosition = Vector3.zero;
            }
            var popup = messagePopupRectTransform.GetComponent<BasePopup>();
            ScreenCover.ShowUiElement(new UiElementShowUp(messagePopupRectTransform));
            popup.SetContent(@event.message);
            // ClearAction also wipes the cancel action, so a message popup can never run a cancel
            // handler left from an earlier show. The confirm action is then set afresh.
            popup.ClearAction();
            popup.OnConfirmAction = @event.confirmAction;
        }
        
        void OnDisable()
        {
            // Disposes every broker subscription and any pending refresh timer.
            disposable.Clear();
        }
    }
}
