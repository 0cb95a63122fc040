/*
 * Payload structs published on MessageBroker to ask PopupManager for a popup; the struct type
 * selects which popup and its fields are copied onto it. As value types the structs themselves are
 * copied, but each reward list is passed by reference. ShowRewardPopup keeps that same list, so
 * changing it after publishing changes what the refresh a frame later shows.
 */
using System.Collections.Generic;
using Inventory;
using UnityEngine.Events;

// ReSharper disable once CheckNamespace
namespace UI.Common.Popups
{
    public struct ShowMessagePopupEvent
    {
        public string message;
        /// <summary>
        /// May be null; the popup then runs no callback on confirm.
        /// </summary>
        public UnityAction confirmAction;

        public ShowMessagePopupEvent(string message, UnityAction confirmAction)
        {
            this.message = message;
            this.confirmAction = confirmAction;
        }
    }

    public struct ShowConfirmPopupEvent
    {
        public string message;
        public UnityAction confirmAction;
        /// <summary>
        /// Run by BasePopup when the popup is closed instead of confirmed.
        /// </summary>
        public UnityAction cancelAction;
        public ShowConfirmPopupEvent(string message, UnityAction confirmAction, UnityAction cancelAction)
        {
            this.message = message;
            this.confirmAction = confirmAction;
            this.cancelAction = cancelAction;
        }
    }

    public struct ShowRewardPopupEvent
    {
        public string message;
        public List<Item> rewardList;
        public UnityAction confirmAction;

        public ShowRewardPopupEvent(string message, List<Item> rewardList, UnityAction confirmAction)
        {
            this.message = message;
            this.rewardList = rewardList;
            this.confirmAction = confirmAction;
        }
    }
    
    /// <summary>
    /// Carries no callback, so this event never sets a confirm action on the rank reward popup.
    /// </summary>
    public struct ShowRankRewardPopupEvent
    {
        public string message;
        public List<Item> rewardList;

        public ShowRankRewardPopupEvent(string message, List<Item> rewardList)
        {
            this.message = message;
            this.rewardList = rewardList;
        }
    }
}
