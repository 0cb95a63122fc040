/*
 * Base for popups with an optional title, content text, close button and confirm button. Awake
 * wires whichever buttons exist to virtual close and confirm handlers, then calls Init as a hook
 * for subclasses. Both handlers ask ScreenCover to hide the popup and then invoke the caller's
 * callback, if one is set. While the popup is enabled, back presses are routed to the close
 * handler.
 */
using Extensions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
namespace Publish.Common.Popups
{
    public class BasePopup : MonoBehaviour
    {

        [SerializeField]
        protected Text textTitle;
        [SerializeField]
        protected Text textContent;

        [SerializeField]
        protected Button btnClose;

        [SerializeField]
        protected Button btnConfirm;

        /// <summary>
        /// Public callbacks set per show by PopupManager. They persist across shows until replaced
        /// or cleared.
        /// </summary>
        public UnityAction OnConfirmAction;
        public UnityAction OnCancelAction;

        public Button BtnClose
        {
            get { return btnClose; }
        }

        public Button BtnConfirm
        {
            get { return btnConfirm; }
        }

        protected virtual void Awake()
        {
            // A prefab may omit either button; a missing one is simply not wired.
            if (btnClose != null)
            {
                btnClose.onClick.AddListener(OnCloseClick);
            }

            if (btnConfirm != null)
            {
                btnConfirm.onClick.AddListener(OnConfirmClicked);
            }
            
            // Init runs after the listeners are added and only once per instance, so overrides
            // such as ShowRewardPopup's run once, not on every show.
            Init();
        }

        protected virtual void Init()
        {
               
        }

        /// <summary>
        /// This method is private, so a subclass that declares its own OnEnable hides it and Unity
        /// calls only the subclass version. TFLosePanel and TFWinPanel both do this, and back press
        /// is then registered only if the subclass does it itself.
        /// </summary>
        private void OnEnable()
        {
            ApplicationHandler.AddBackPressListenner(OnCloseClick,gameObject);
        }

        protected virtual void OnCloseClick()
        {
            // The false argument requests the hide path. The hide is requested before the callback
            // runs, so a popup opened by the callback is shown after this hide.
            ScreenCover.ShowUiElement(new UiElementShowUp(transform.rectTransform(),false));
            if(OnCancelAction != null)
                OnCancelAction();
        }

        protected virtual void OnConfirmClicked()
        {
            ScreenCover.ShowUiElement(new UiElementShowUp(transform.rectTransform(),false));
            if (OnConfirmAction != null)
                OnConfirmAction();
        }

        public void SetTitle(string title)
        {
            if (textTitle != null)
            {
                textTitle.text = title;
            }
        }

        public void SetContent(string content)
        {
            if (textContent != null)
            {
                textContent.text = content;
            }
        }

        /// <summary>
        /// Drops both callbacks so that stale handlers from an earlier show cannot fire.
        /// </summary>
        public void ClearAction()
        {
            OnCancelAction = null;
            OnConfirmAction = null;
        }
    }
}
