/*
 * Serializable record of the player's timestamps, login-reward progress, score, kill and distance
 * counters and unlock counts, exposed through plain get/set properties. GetData maps a main quest
 * type to the counter it is measured against, returning 0 for types with no mapping.
 * UpdatePassStage2 adds to a running count and fires each of three one-time analytics checkpoints
 * when the count reaches 10, 60 and 120, then saves. Only the CharacterUnlocked setter and
 * UpdatePassStage2 save by themselves; the other setters change memory alone.
 */
using System;
using Gameplay;
using GameEvents;
using Common.Utilities;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

[Serializable]
public class GameStatistics
{
    /// <summary>
    /// Static fields are not written by binary serialization, so this value is shared by every
    /// instance and never saved.
    /// </summary>
    public static int dayPerWeek = 7;
    private DateTime lastLogin;
    /// <summary>
    /// OptionalField lets saves written without this field still load; because deserialization
    /// skips the constructor, the field is then left at its default, DateTime.MinValue, as are the
    /// other optional fields at false or 0.
    /// </summary>
    [OptionalField] private DateTime lastTimeSpinReward;
    [OptionalField]
    [SerializeField] private DateTime lastTimeEnterSpin;
    [SerializeField]
    [OptionalField]
    private DateTime serverTimeStamp;
    [SerializeField]
    [OptionalField]
    private int currentLoginReward;
    [SerializeField]
    [OptionalField]
    private int currentClaimedLoginReward;
    [SerializeField]
    [OptionalField]
    private int totalPassStage2;
    [SerializeField]
    [OptionalField]
    private bool isCheckHalfHour;
    [SerializeField]
    [OptionalField]
    private bool isCheck3Hour;
    [SerializeField]
    [OptionalField]
    private bool isCheck6Hour;
    #region Value want to record in game and compare to quest
    int highScore;
    int theLastScore;
    int highStage;
    int enemyKilledAGame;
    int totalEnemyKilled;
    int bossKilled;
    int distanceRunAGame;
    int totalDistanceRun;
    int saveMeUsed;
    int powerUpUsed;
    int petMaxUpgraded;
    int characterMaxUpgraded;
    int petUnlocked;
    /// <summary>
    /// The initializer applies only to newly constructed records; a loaded save supplies its stored
    /// value instead.
    /// </summary>
    int characterUnlocked = 1;
    [OptionalField]
    int mainMenuReturnCounter;
    #endregion
    public GameStatistics()
    {
        // new DateTime() equals DateTime.MinValue, the same value a missing optional time field
        // gets on load.
        lastLogin = new DateTime();
        lastTimeSpinReward = new DateTime();
        serverTimeStamp = new DateTime();
        // Starts one below currentLoginReward, which stays at its default 0.
        currentClaimedLoginReward = -1;
        lastTimeEnterSpin = new DateTime();
    }
    public int EnemyKilledAGame
    {
        get { return enemyKilledAGame; }
        set { enemyKilledAGame = value; }
    }

    public int TotalEnemyKilled
    {
        get { return totalEnemyKilled; }
        set { totalEnemyKilled = value; }
    }

    public int BossKilled
    {
        get { return bossKilled; }
        set { bossKilled = value; }
    }

    public int DistanceRunAGame
    {
        get { return distanceRunAGame; }
        set { distanceRunAGame = value; }
    }

    public int TotalDistanceRun
    {
        get { return totalDistanceRun; }
        set { totalDistanceRun = value; }
    }

    public int SaveMeUsed
    {
        get { return saveMeUsed; }
        set { saveMeUsed = value; }
    }

    public int PowerUpUsed
    {
        get { return powerUpUsed; }
        set { powerUpUsed = value; }
    }

    public int PetMaxUpgraded
    {
        get { return petMaxUpgraded; }
        set { petMaxUpgraded = value; }
    }

    public int CharacterMaxUpgraded
    {
        get { return characterMaxUpgraded; }
        set { characterMaxUpgraded = value; }
    }

    public int PetUnlocked
    {
        get { return petUnlocked; }
        set { petUnlocked = value; }
    }

    public int HighScore
    {
        get { return highScore; }
        set { highScore = value; }
    }

    public int CharacterUnlocked
    {
        get { return characterUnlocked; }
        set
        {
            characterUnlocked = value;
            GameInit.Instance.GameDataManager.SaveGameStatisticsData();            
        }
    }

    public DateTime LastLogin
    {
        get
        {
            return lastLogin;
        }

        set
        {
            lastLogin = value;
        }
    }

    public int TheLastScore
    {
        get { return theLastScore; }
        set { theLastScore = value; }
    }

    public int HighStage
    {
        get { return highStage; }
        set { highStage = value; }
    }

    public int MainMenuReturnCounter
    {
        get { return mainMenuReturnCounter; }
        set { mainMenuReturnCounter = value; }
    }

    public DateTime ServerTimeStamp
    {
        get { return serverTimeStamp; }
        set { serverTimeStamp = value; }
    }

    public int CurrentLoginReward
    {
        get { return currentLoginReward; }
        set { currentLoginReward = value; }
    }

    public DateTime LastTimeSpinReward
    {
        get
        {
            return lastTimeSpinReward;
        }

        set
        {
            lastTimeSpinReward = value;
        }
    }

    public int CurrentClaimedLoginReward
    {
        get
        {
            return currentClaimedLoginReward;
        }

        set
        {
            currentClaimedLoginReward = value;
        }
    }

    public DateTime LastTimeEnterSpin
    {
        get
        {
            return lastTimeEnterSpin;
        }

        set
        {
            lastTimeEnterSpin = value;
        }
    }

    /// <summary>
    /// UNLOCKCHARACTER reads the property, so a fresh record reports 1 there, while the other
    /// mapped counters start at 0.
    /// </summary>
    public int GetData(EMainQuest eMainQuest)
    {
        switch (eMainQuest)
        {
            case EMainQuest.DISTANCEAGAME:
                return DistanceRunAGame;
            case EMainQuest.TOTALDISTANCE:
                return TotalDistanceRun;
            case EMainQuest.KILLAGAME:
                return EnemyKilledAGame;
            case EMainQuest.TOTALKILL:
                return TotalEnemyKilled;
            case EMainQuest.UNLOCKCHARACTER:
                return CharacterUnlocked;
            case EMainQuest.UNLOCKPET:
                return PetUnlocked;
            case EMainQuest.UPGRADEPETMAX:
                return PetMaxUpgraded;
            case EMainQuest.KILLBOSS:
                return BossKilled;
            // Any quest type not listed above falls through to return 0.
            default:
                break;
        }
        return 0;
    }

    public void UpdatePassStage2(int count = 1)
    {
        // count may be above 1, so one call can cross several thresholds: from 8, adding 55 gives
        // 63 and fires both the half-hour and the 3-hour checkpoints in the same call.
        totalPassStage2+= count;

        // Each flag is set after its event is sent, and the flags are saved with the statistics,
        // so each checkpoint is sent at most once per saved record.
        if (!isCheckHalfHour && totalPassStage2 >= 10)
        {

            AppsFlyer.trackRichEvent("check_halfhour", new System.Collections.Generic.Dictionary<string, string>());
            AnalyticsManager.LogCheckPointEvent("check_halfhour");
            isCheckHalfHour = true;
        }
        if (!isCheck3Hour && totalPassStage2 >= 60)
        {
            AppsFlyer.trackRichEvent("check_3hour", new System.Collections.Generic.Dictionary<string, string>());
            AnalyticsManager.LogCheckPointEvent("check_3hour");
            isCheck3Hour = true;
        }
        if (!isCheck6Hour && totalPassStage2 >= 120)
        {
            AppsFlyer.trackRichEvent("check_6hour", new System.Collections.Generic.Dictionary<string, string>());
            AnalyticsManager.LogCheckPointEvent("check_6hour");
            isCheck6Hour = true;
        }
        // Saves on every call, even when no checkpoint fires, so the running total persists.
        GameInit.Instance.GameDataManager.SaveGameStatisticsData();
    }
}
