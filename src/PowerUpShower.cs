/*
 * Shows the owned count of one power-up in a Text and redraws it on PowerUpChangedEvent from the
 * shared dispatcher, listening only while enabled. The count is reread from BoughtPowerUpData on
 * every redraw.
 */
using Common.Utilities;
using DG.Tweening;
using GameEvent.Contracts;
using UnityEngine;
using UnityEngine.UI;

public class PowerUpChangedEvent : IGameEvent
{
    /// <summary>
    /// JustUpdateView redraws every PowerUpShower. Otherwise only displays whose powerUp matches
    /// redraw, and only when UpdateImediately is true.
    /// </summary>
    public PowerUpChangedEvent(EPowerUp powerUp, bool updateImediately = true, bool  justUpdateView = false)
    {
        PowerUp = powerUp;
        UpdateImediately = updateImediately;
        JustUpdateView = justUpdateView;
    }

    public EPowerUp PowerUp { get; set; }

    public bool UpdateImediately { get; set; }
    
    public bool JustUpdateView { get; set; }
}

public class PowerUpShower : MonoBehaviour
{
    [SerializeField] private Text txtVolume;
    [SerializeField] private EPowerUp powerUp;
    private Tweener effectTweener;
    
    /// <summary>
    /// Setting PowerUp does not redraw the label. The new count appears on the next enable or the
    /// next matching event.
    /// </summary>
    public EPowerUp PowerUp { get { return powerUp; } set { powerUp = value; }}

    private void OnEnable()
    {
        Singleton<GameEvent.EventDispatcher>.Instance.AddListener<PowerUpChangedEvent>(Handler);
        ShowOwnedPowerUp();
    }

    private void Handler(PowerUpChangedEvent @event)
    {
        if (@event.JustUpdateView)
        {
            ShowOwnedPowerUp();
            return;
        }
        if (@event.PowerUp != powerUp)
        {
            return;
        }
        
        if (@event.UpdateImediately)
        {
            ShowOwnedPowerUp();
        }
    }

    private void ShowOwnedPowerUp()
    {
        txtVolume.text = GameInit.Instance.GameDataManager.BoughtPowerUpData.GetPowerUpItemValue(powerUp).ToString();
    }

    private void OnDisable()
    {
        // Pairs with the AddListener in OnEnable.
        Singleton<GameEvent.EventDispatcher>.Instance.RemoveListener<PowerUpChangedEvent>(Handler);
    }
}
