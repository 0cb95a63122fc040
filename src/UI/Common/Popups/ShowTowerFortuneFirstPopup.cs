namespace UI.Common.Popups
{
    /// <summary>
    /// Published on MessageBroker for PopupManager to show the Tower Fortune entry popup.
    /// </summary>
    public struct ShowTowerFortuneFirstPopup
    {
    }
}
