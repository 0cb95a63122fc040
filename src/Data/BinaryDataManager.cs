using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Inventory;
using UnityEngine;

/// <summary>
/// The player's saved data: wallet, statistics, bought power-ups, unlocked heroes and the spin
/// wheel's data. Everything is read from binary files under persistentDataPath on Awake (a missing
/// file is created with the starting values); each part is written back when it changes, and all of
/// it when the app quits or loses focus.
/// </summary>
public class BinaryDataManager : MonoBehaviour
{
    private const string PLAYER_ASSET_FILE = "/playerInGameAsset.dat";
    private const string STATISTICS_FILE = "/gameStatistics.dat";
    private const string POWER_UP_FILE = "/boughtPowerUpData.dat";
    private const string UNLOCKED_CHARACTER_FILE = "/unlockedCharacters.dat";

    private PlayerInGameAsset playerInGameAsset;
    private GameStatistics gameStatistics;
    private BoughtPowerUpData boughtPowerUpData;
    private List<int> unlockedCharacters;
    private SpinDataManager spinDataManager = new SpinDataManager();

    public PlayerInGameAsset PlayerInGameAsset { get { return playerInGameAsset; } }
    public GameStatistics GameStatistics { get { return gameStatistics; } }
    public BoughtPowerUpData BoughtPowerUpData { get { return boughtPowerUpData; } }
    public SpinDataManager SpinDataManager { get { return spinDataManager; } }

    void Awake()
    {
        playerInGameAsset = Load(PLAYER_ASSET_FILE, () => new PlayerInGameAsset(GameConfig.INIT_GOLD, GameConfig.INIT_STAMINA, GameConfig.INIT_CHIP, false, GameConfig.INIT_GEM));
        gameStatistics = Load(STATISTICS_FILE, () => new GameStatistics());
        boughtPowerUpData = Load(POWER_UP_FILE, () => new BoughtPowerUpData());
        // The first hero is owned from the start, matching GameStatistics' count of 1.
        unlockedCharacters = Load(UNLOCKED_CHARACTER_FILE, () => new List<int> { 0 });
        spinDataManager.LoadData();
    }

    public void SavePlayerInGameAsset()
    {
        Save(PLAYER_ASSET_FILE, playerInGameAsset);
    }

    public void SaveGameStatisticsData()
    {
        Save(STATISTICS_FILE, gameStatistics);
    }

    public void SaveBoughtPowerUpData()
    {
        Save(POWER_UP_FILE, boughtPowerUpData);
    }

    /// <summary>
    /// id is an AssetId for ASSET items and an EPowerUp for POWERUP items.
    /// </summary>
    public void AddItem(ItemType itemType, int id, int value, bool updateImediately = true)
    {
        if (itemType == ItemType.POWERUP)
        {
            boughtPowerUpData.ModifyPowerUpItem((EPowerUp)id, value);
        }
        else
        {
            playerInGameAsset.ModifyAsset((AssetId)id, value, updateImediately);
        }
    }

    /// <summary>
    /// index is the hero number minus one; a hero already owned changes nothing.
    /// </summary>
    public void UnlockCharacter(int index)
    {
        if (unlockedCharacters.Contains(index))
            return;
        unlockedCharacters.Add(index);
        Save(UNLOCKED_CHARACTER_FILE, unlockedCharacters);
        gameStatistics.CharacterUnlocked++;
    }

    void OnApplicationQuit()
    {
        SaveAll();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            SaveAll();
        }
    }

    private void SaveAll()
    {
        SavePlayerInGameAsset();
        SaveGameStatisticsData();
        SaveBoughtPowerUpData();
        Save(UNLOCKED_CHARACTER_FILE, unlockedCharacters);
        spinDataManager.SaveData();
    }

    private static T Load<T>(string file, Func<T> createDefault)
    {
        string path = Application.persistentDataPath + file;
        if (!File.Exists(path))
        {
            T data = createDefault();
            Save(file, data);
            return data;
        }
        using (FileStream stream = File.Open(path, FileMode.Open))
        {
            return (T)new BinaryFormatter().Deserialize(stream);
        }
    }

    private static void Save(string file, object data)
    {
        using (FileStream stream = File.Create(Application.persistentDataPath + file))
        {
            new BinaryFormatter().Serialize(stream, data);
        }
    }
}
