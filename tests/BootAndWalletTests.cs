/*
 * A base test class that launches the game the way app start does, restarts it over the same save
 * folder and captures Console.Error, followed by tests of boot, saves, wallet, power-ups,
 * statistics checkpoints, hero data and in-app purchases. Launch first empties
 * InappPurchaseManager's static tables, then touches GameInit.Instance and steps two frames.
 * Restart quits, resets the engine and clears each singleton's quitting flag before launching
 * again. EngineHost.Reset without Quit acts as a killed app, which separates what is saved at once
 * from what is saved only on quit, and tests that change a cached asset drop it in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Common.Utilities;
using GameEvent;
using Inventory;
using PushNotifications;
using Services;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

/// <summary>
/// A test that launches the game as the app start does (GameInit.Instance), can restart it over the
/// same save folder, and sees what the game logs as errors.
/// </summary>
public abstract class LaunchedGameTest : GameTest, IDisposable
{
    /// <summary>
    /// The writer Console.Error had before this test, put back on dispose.
    /// </summary>
    readonly TextWriter console = Console.Error;
    /// <summary>
    /// Everything written to Console.Error during the test; tests compare it with an empty string
    /// or search it for a message.
    /// </summary>
    protected readonly StringWriter errors = new StringWriter();

    protected LaunchedGameTest()
    {
        Console.SetError(errors);
    }

    /// <summary>
    /// Explicit implementation: restores the console first, then calls the base class's Dispose.
    /// </summary>
    void IDisposable.Dispose()
    {
        Console.SetError(console);
        Dispose();
    }

    /// <summary>
    /// A new process: the purchase manager's static tables start empty (its Awake fills them once
    /// per process), then GameInit loads Prefabs/GameInitialization and the first frames run.
    /// </summary>
    protected static GameInit Launch()
    {
        // Static non-public fields: dictionaries are cleared in place and every other non-constant
        // field is set to null, so the manager's Awake fills them as in a new process; constants
        // cannot be set and are skipped.
        foreach (FieldInfo field in typeof(InappPurchaseManager).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
        {
            if (field.GetValue(null) is IDictionary map) map.Clear();
            else if (!field.IsLiteral) field.SetValue(null, null);
        }
        // Reading Instance creates the game; two frame steps let its start-up work run.
        GameInit game = GameInit.Instance;
        EngineHost.Step(2);
        return game;
    }

    /// <summary>
    /// The player leaves the app (it saves on quit) and opens it again, in a new process whose
    /// singletons are not quitting.
    /// </summary>
    protected static GameInit Restart()
    {
        // Quit first so the game saves; Reset then drops every object.
        Application.Quit();
        EngineHost.Reset();
        // The quitting flag is a static of each closed Singleton<T>, so it is cleared type by
        // type; only types whose direct base is Singleton<T> are found.
        foreach (Type type in typeof(GameInit).Assembly.GetTypes())
            if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                type.BaseType.GetField("applicationIsQuitting", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
        return Launch();
    }

    /// <summary>Drops a cached data asset so the next use reloads it untouched.</summary>
    protected static void ForgetData(string field)
    {
        // The name must match a static non-public field of ScriptableObjectData, or GetField gives
        // null and the call throws.
        typeof(ScriptableObjectData).GetField(field, BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
    }
}

public class BootAndWalletTests : LaunchedGameTest
{
    /// <summary>
    /// Records each result code the purchase manager reports, in order; an empty list means no
    /// result came.
    /// </summary>
    class Order : IAPOrder
    {
        public readonly List<int> results = new List<int>();

        public void ReceiveResult(int resultCode) { results.Add(resultCode); }
    }

    // Features

    [Fact]
    public void Boot_CreatesTheSavesAndStartsTheServices()
    {
        // Starting wallet of 1000 gold, 100 gems, 10 chips and 5 stamina; each save file exists
        // after the first launch and the daily quest list holds 6 quests.
        GameInit game = Launch();

        Assert.Same(game.GetComponent<BinaryDataManager>(), game.GameDataManager);
        Assert.Same(game.GetComponent<DailyQuestManager>(), game.DailyQuestManager);
        Assert.Same(game.GetComponent<Gameplay.BackgroundManager>(), game.BackgroundManager);
        PlayerInGameAsset wallet = game.GameDataManager.PlayerInGameAsset;
        Assert.Equal(new[] { 1000, 100, 10, 5 }, new[] { wallet.Gold, wallet.Gem, wallet.Chip, wallet.Stamina });
        foreach (string file in new[] { "playerInGameAsset", "gameStatistics", "boughtPowerUpData", "unlockedCharacters", "spinData", "notifyRewardData", "dailyQuestData" })
            Assert.True(File.Exists(Path.Combine(saveDir, file + ".dat")), file);
        Assert.Equal(6, game.DailyQuestManager.DailyQuestData.listDailyQuest.Count);
        // Boot also sets the push app id, signs in the social user, loads localized prices and
        // sets 60 frames per second.
        Assert.Equal("stickman-runner", PushService.AppId);
        Assert.True(Social.localUser.authenticated);
        Assert.Equal("$0.99", InappPurchaseManager.GetLocalizePriceString(InappPurchaseManager.PACKGOLD1));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Same(game, GameInit.Instance);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void Wallet_RewardsReachTheWalletAndThePowerUps()
    {
        BinaryDataManager data = Launch().GameDataManager;
        var changed = new List<AssetId>();
        // Collects asset change events to check that only the two asset items raise one.
        Singleton<EventDispatcher>.Instance.AddListener<AssetChangedEvent>(e => changed.Add(e.AssetId));

        // Gold 1000 + 250 = 1250 and chips 10 − 3 = 7; the power-up item goes to the power-up
        // store and raises no asset event.
        Singleton<InventoryManager>.Instance.AddResources(new List<Item>
        {
            new Item { itemType = ItemType.ASSET, id = AssetId.GOLD_ID, value = 250 },
            new Item { itemType = ItemType.ASSET, id = AssetId.CHIP_ID, value = -3 },
            new Item { itemType = ItemType.POWERUP, powerUp = EPowerUp.MAGNET, value = 2 }
        });

        Assert.Equal(1250, data.PlayerInGameAsset.Gold);
        Assert.Equal(7, data.PlayerInGameAsset.Chip);
        Assert.Equal(2, data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.MAGNET));
        Assert.Equal(new[] { AssetId.GOLD_ID, AssetId.CHIP_ID }, changed);
        // Asking exactly the 7 chips held counts as available.
        Assert.True(data.PlayerInGameAsset.IsAssetAvailable(AssetId.CHIP_ID, 7));
    }

    [Fact]
    public void Statistics_StagePassesReachTheFirstCheckpointOnce()
    {
        // Ten stage passes reach the first checkpoint, reported once to AppsFlyer and once to
        // analytics.
        Launch().GameDataManager.GameStatistics.UpdatePassStage2(10);
        Assert.Equal(new[] { "check_halfhour" }, AppsFlyer.Events.Select(e => e.Name));
        Assert.Contains(AnalyticsManager.Events, e => e.Name == "LogCheckPointEvent" && (string)e.Args[0] == "check_halfhour");

        // Saved at once, so even without a clean quit the checkpoint is not reported again.
        EngineHost.Reset();
        Launch().GameDataManager.GameStatistics.UpdatePassStage2(1);
        Assert.Empty(AppsFlyer.Events);
    }

    [Fact]
    public void HeroData_BonusesShapeTheSkills()
    {
        try
        {
            // The cached asset is changed in place and dropped in finally so other tests load it
            // again.
            MainCharacterData hero = ScriptableObjectData.MainCharacterData;
            // Bonuses add up, 0.1 + 0.25 = 0.35, and keep their source names in the order added.
            hero.AddScoreSourceBonus("Hero 2", 0.1f);
            hero.AddScoreSourceBonus("Pet", 0.25f);
            // SetFinalSkillIndex applies the cooldown and duration factors to the skills; the
            // expected values below are what it must produce from the loaded asset.
            hero.ReduceCoolDownFactor = 0.2f;
            hero.IncreaseDurationFactor = 0.5f;
            hero.SetFinalSkillIndex();

            // Floats are compared to 4 decimal places here and within 1e-4 through FloatEquality
            // below.
            Assert.Equal(0.35f, hero.ScoreBonusFactor, 4);
            Assert.Equal(new[] { "Hero 2", "Pet" }, hero.listScoreSourceBonus.Select(b => b.sourceName));
            Assert.Equal(new[] { 0.24f, 16f, 24f, 36f }, hero.ListSkill.Select(s => s.Cooldown), new FloatEquality());
            Assert.Equal(new[] { 0f, 7.5f, 12f, 15f }, hero.ListSkill.Select(s => s.Duration), new FloatEquality());
            Assert.Equal(4, hero.Health);
        }
        finally
        {
            ForgetData("mainCharacterData");
        }
    }

    [Fact]
    public void Purchases_AnUnpaidPurchaseFailsAndGrantsNothing()
    {
        BinaryDataManager data = Launch().GameDataManager;
        var order = new Order();

        // HERO3 goes to the store by its product id; without payment the order gets purchaseFailed
        // and the unlocked count stays at 1.
        InappPurchaseManager.BuyItem(InappPurchaseManager.HERO3, order);
        EngineHost.Step(2);

        Assert.Equal(new[] { "com.pelvetro.stickman.leagueofheroes.hero3" }, StoreStandIn.Purchases);
        Assert.Equal(new[] { InappPurchaseManager.purchaseFailed }, order.results);
        Assert.Equal(1, data.GameStatistics.CharacterUnlocked);
    }

    // Rules, branches and error paths

    [Fact]
    public void Saves_RoundTripAcrossARestart()
    {
        BinaryDataManager data = Launch().GameDataManager;
        // Firetail +4, gems 100 − 40 = 60, one DUALGOLD stocked and carried, character 3 unlocked
        // and high score 900; all must survive the restart.
        data.AddItem(ItemType.ASSET, (int)AssetId.FIRETAIL_ID, 4);
        data.AddItem(ItemType.ASSET, (int)AssetId.GEM_ID, -40);
        data.AddItem(ItemType.POWERUP, (int)EPowerUp.DUALGOLD, 1);
        // A power-up can only be carried once it is in stock, so it is added first.
        data.BoughtPowerUpData.AddCarryPowerUp(EPowerUp.DUALGOLD);
        data.UnlockCharacter(3);
        data.GameStatistics.HighScore = 900;

        data = Restart().GameDataManager;

        Assert.Equal(4, data.PlayerInGameAsset.FireTailMaterial);
        Assert.Equal(60, data.PlayerInGameAsset.Gem);
        Assert.Equal(1, data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.DUALGOLD));
        Assert.True(data.BoughtPowerUpData.IsCarryPowerUp(EPowerUp.DUALGOLD));
        Assert.Equal(900, data.GameStatistics.HighScore);
        // Unlocking the same character again leaves the count at 2: 1 at start plus 1 for
        // character 3.
        data.UnlockCharacter(3);
        Assert.Equal(2, data.GameStatistics.CharacterUnlocked);
    }

    [Fact]
    public void Saves_WalletChangesSurviveAKilledAppButUnsavedStatisticsDoNot()
    {
        BinaryDataManager data = Launch().GameDataManager;
        // The wallet change is saved at once but the high score only on quit, so after a kill
        // without Quit the material reads 3 and the high score 0.
        data.AddItem(ItemType.ASSET, (int)AssetId.HOTDOG_ID, 3);
        data.GameStatistics.HighScore = 900;

        EngineHost.Reset();
        data = Launch().GameDataManager;

        Assert.Equal(3, data.PlayerInGameAsset.HotdogMaterial);
        Assert.Equal(0, data.GameStatistics.HighScore);
    }

    [Fact]
    public void AddItem_TheItemTypeDecidesWhatTheIdMeans()
    {
        BinaryDataManager data = Launch().GameDataManager;

        // Id 1 means DUALSCORE for a power-up and stamina for an asset: first 3 power-ups with
        // stamina still 5, then stamina 5 + 3 = 8 with the power-up count unchanged.
        data.AddItem(ItemType.POWERUP, 1, 3);
        Assert.Equal(3, data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.DUALSCORE));
        Assert.Equal(5, data.PlayerInGameAsset.Stamina);

        data.AddItem(ItemType.ASSET, 1, 3);
        Assert.Equal(8, data.PlayerInGameAsset.Stamina);
        Assert.Equal(3, data.BoughtPowerUpData.GetPowerUpItemValue(EPowerUp.DUALSCORE));
    }

    [Fact]
    public void PowerUps_CountStopsAtZeroAndOnlyStockCanBeCarried()
    {
        BoughtPowerUpData powerUps = Launch().GameDataManager.BoughtPowerUpData;

        // Taking 5 from an empty stock stays at 0 and a power-up with no stock is not carried;
        // with one in stock it is available and carried.
        powerUps.ModifyPowerUpItem(EPowerUp.MAGNET, -5);
        powerUps.AddCarryPowerUp(EPowerUp.MAGNET);
        Assert.Equal(0, powerUps.GetPowerUpItemValue(EPowerUp.MAGNET));
        Assert.False(powerUps.IsCarryPowerUp(EPowerUp.MAGNET));

        powerUps.ModifyPowerUpItem(EPowerUp.MAGNET, 1);
        powerUps.AddCarryPowerUp(EPowerUp.MAGNET);
        Assert.True(powerUps.IsPowerUpAvailable(EPowerUp.MAGNET));
        Assert.True(powerUps.IsCarryPowerUp(EPowerUp.MAGNET));
    }

    [Fact]
    public void IsAssetAvailable_AShortfallWarnsUnlessAskedQuietly()
    {
        PlayerInGameAsset wallet = Launch().GameDataManager.PlayerInGameAsset;
        var warnings = new List<AssetId>();
        Singleton<EventDispatcher>.Instance.AddListener<AssetInvaidWarning>(e => warnings.Add(e.AssetId));

        // With 100 gems, asking 100 passes and 101 fails with a warning; the quiet form fails
        // without one, and an item asking 11 of the 10 chips warns as well.
        Assert.True(wallet.IsAssetAvailable(AssetId.GEM_ID, 100));
        Assert.False(wallet.IsAssetAvailable(AssetId.GEM_ID, 101));
        Assert.False(wallet.IsAssetAvailable(AssetId.ICESTONE_ID, 1, false));
        Assert.False(wallet.IsAssetAvailable(new Item { itemType = ItemType.ASSET, id = AssetId.CHIP_ID, value = 11 }));

        Assert.Equal(new[] { AssetId.GEM_ID, AssetId.CHIP_ID }, warnings);
    }

    [Fact]
    public void OfflineStamina_FillsUpToTheCapAndLeavesAnOverfullStore()
    {
        PlayerInGameAsset wallet = Launch().GameDataManager.PlayerInGameAsset;

        // 2 stamina plus 10 offline stops at MAX_STAMINA; a store of 7 is left at 7 after 1 more.
        wallet.Stamina = 2;
        wallet.GetOfflineStamina(10);
        Assert.Equal(GameConfig.MAX_STAMINA, wallet.Stamina);

        wallet.Stamina = 7;
        wallet.GetOfflineStamina(1);
        Assert.Equal(7, wallet.Stamina);
    }

    [Fact]
    public void Statistics_LaterCheckpointsFireOnceEach()
    {
        GameStatistics statistics = Launch().GameDataManager.GameStatistics;

        // Five updates must report three checkpoints in order, each once.
        foreach (int passes in new[] { 9, 50, 60, 1, 100 })
            statistics.UpdatePassStage2(passes);

        Assert.Equal(new[] { "check_halfhour", "check_3hour", "check_6hour" }, AppsFlyer.Events.Select(e => e.Name));
    }

    [Fact]
    public void HeroData_EmptySkillsGetTheDefaultsAfterAReset()
    {
        try
        {
            MainCharacterData hero = ScriptableObjectData.MainCharacterData;
            // ResetData clears the bonus added before it; SetFinalSkillIndex then gives default
            // skills with 0.3 s and 50 s cooldowns and 0 s and 12 s durations.
            hero.AddScoreSourceBonus("Pet", 0.5f);
            hero.ResetData();
            hero.SetFinalSkillIndex();

            Assert.Equal(0, hero.Health);
            Assert.Equal(0f, hero.ScoreBonusFactor);
            Assert.Empty(hero.listScoreSourceBonus);
            Assert.Equal(new[] { 0.3f, 50f, 50f, 50f }, hero.ListSkill.Select(s => s.Cooldown), new FloatEquality());
            Assert.Equal(new[] { 0f, 12f, 12f, 12f }, hero.ListSkill.Select(s => s.Duration), new FloatEquality());
        }
        finally
        {
            ForgetData("mainCharacterData");
        }
    }

    [Fact]
    public void Purchases_APaidPurchaseIsStillRefusedByTheReceiptCheck()
    {
        BinaryDataManager data = Launch().GameDataManager;
        var order = new Order();

        // StoreStandIn pays this purchase, yet the receipt check refuses it: the order fails,
        // nothing is unlocked and no success event reaches analytics.
        StoreStandIn.PayNextPurchase = true;
        InappPurchaseManager.BuyItem(InappPurchaseManager.HERO4, order);
        EngineHost.Step(2);

        Assert.Equal(new[] { InappPurchaseManager.purchaseFailed }, order.results);
        Assert.Equal(1, data.GameStatistics.CharacterUnlocked);
        Assert.DoesNotContain(AnalyticsManager.Events, e => e.Name == "InappPurchaseSuccess");
    }

    [Fact]
    public void Purchases_AnUnknownPackStartsNothing()
    {
        Launch();
        var order = new Order();

        // An unknown pack key never reaches the store, gets no result and logs an error naming the
        // key.
        InappPurchaseManager.BuyItem("PACKGOLD99", order);
        EngineHost.Step(2);

        Assert.Empty(StoreStandIn.Purchases);
        Assert.Empty(order.results);
        Assert.Contains("Packey doesn't exits: PACKGOLD99", errors.ToString());
    }

    class FloatEquality : IEqualityComparer<float>
    {
        /// <summary>
        /// Two floats count as equal within 1e-4, so 0.24f and 0.24005f match.
        /// </summary>
        public bool Equals(float x, float y) { return Math.Abs(x - y) < 1e-4f; }

        /// <summary>
        /// A constant hash keeps values that are equal within the tolerance from hashing apart.
        /// </summary>
        public int GetHashCode(float obj) { return 0; }
    }
}
