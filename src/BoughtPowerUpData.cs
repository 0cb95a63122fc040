/*
 * Tracks how many of each power-up the player owns and which owned ones are marked to carry,
 * adding a zero count the first time any power-up is looked up. Changes to counts or to the carry
 * list are saved right away through the game data manager, and count changes also dispatch a
 * power-up changed event.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GameEvents;
using Common.Utilities;
using UnityEngine;

[Serializable]
public class BoughtPowerUpData
{
    [OptionalField] [SerializeField] private Dictionary<EPowerUp, int> powerUpData = new Dictionary<EPowerUp, int>();
    /// <summary>
    /// Binary deserialization runs no constructor or field initializer, so after loading a save
    /// that lacks this field it can be null; IsCarryPowerUp and AddCarryPowerUp check for that.
    /// </summary>
    [OptionalField] [SerializeField] private List<EPowerUp> carryPowerUps = new List<EPowerUp>();

    public List<EPowerUp> listBoughtPowerUp;

    public BoughtPowerUpData()
    {
        powerUpData = new Dictionary<EPowerUp, int>();
        carryPowerUps = new List<EPowerUp>();
    }

    public List<EPowerUp> CarryPowerUps
    {
        get { return carryPowerUps; }
    }

    public int GetPowerUpItemValue(EPowerUp powerUp)
    {
        if (!powerUpData.ContainsKey(powerUp))
        {
            powerUpData.Add(powerUp, 0);
        }
        return powerUpData[powerUp];
    }

    public void ModifyPowerUpItem(EPowerUp powerUp, int value)
    {
        if (!powerUpData.ContainsKey(powerUp))
        {
            powerUpData.Add(powerUp, 0);
        }
        // A negative value that overshoots is clamped to zero, e.g. a count of 2 modified by -5
        // ends at 0 rather than -3.
        powerUpData[powerUp] += value;
        if (powerUpData[powerUp] <= 0)
        {
            powerUpData[powerUp] = 0;
        }
        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();
        Singleton<GameEvent.EventDispatcher>.Instance.Dispatch(new PowerUpChangedEvent(powerUp, true, false));
    }

    public bool IsPowerUpAvailable(EPowerUp powerUp, int needCount = 1)
    {
        if (!powerUpData.ContainsKey(powerUp))
        {
            powerUpData.Add(powerUp, 0);
        }
        return powerUpData[powerUp] >= needCount;
    }
    public bool IsCarryPowerUp(EPowerUp powerUp)
    {
        if (carryPowerUps != null && carryPowerUps.Contains(powerUp))
            return true;

        return false;
    }
    public void AddCarryPowerUp(EPowerUp powerUp)
    {
        // Only power-ups with a positive count can be carried, and the Contains check below keeps
        // each one in the list at most once.
        if (GetPowerUpItemValue(powerUp) <= 0)
            return;

        if (carryPowerUps == null)
        {
            carryPowerUps = new List<EPowerUp>();
        }

        if (!carryPowerUps.Contains(powerUp))
            carryPowerUps.Add(powerUp);

        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();
    }
    public void RemoveCarryPowerUp(EPowerUp powerUp)
    {
        if (carryPowerUps.Contains(powerUp))
            carryPowerUps.Remove(powerUp);
        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();
    }

    public void ClearCarryPowerUp()
    {
        carryPowerUps.Clear();
        GameInit.Instance.GameDataManager.SaveBoughtPowerUpData();
    }

}
