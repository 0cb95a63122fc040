// Stand-in for the game's analytics service (AnalyticsManager): records every event with its
// arguments, in order, for tests to read.
using System.Collections.Generic;
using UnityEngine;

public static class AnalyticsManager
{
    public const string adsSaveMe = "SaveMe";
    public const string adsEndGame = "EndGameBonus";
    public const string adsSpin = "Spin";
    public const string adsTowerFortune = "TowerFortune";

    private static readonly List<(string Name, object[] Args)> events = new List<(string Name, object[] Args)>();

    /// <summary>Host side: every event logged since the last reset.</summary>
    public static IReadOnlyList<(string Name, object[] Args)> Events => events;

    static AnalyticsManager()
    {
        EngineHost.Resetting += events.Clear;
    }

    private static void Record(string name, params object[] args)
    {
        events.Add((name, args));
    }

    public static void Scene_View(string sceneName) => Record(nameof(Scene_View), sceneName);
    public static void LogAdsShowSuccess(string placement) => Record(nameof(LogAdsShowSuccess), placement);
    public static void LogInterAdsShowSuccess(string placement) => Record(nameof(LogInterAdsShowSuccess), placement);
    public static void LogCheckPointEvent(string checkPoint) => Record(nameof(LogCheckPointEvent), checkPoint);
    public static void UseGoldSaveMe(string result) => Record(nameof(UseGoldSaveMe), result);
    public static void GoldCollected(int gold) => Record(nameof(GoldCollected), gold);
    public static void TimeAMatch(long milliseconds) => Record(nameof(TimeAMatch), milliseconds);
    public static void LogTimeEndGame(int seconds) => Record(nameof(LogTimeEndGame), seconds);
    public static void LogTimePassStage1(int seconds) => Record(nameof(LogTimePassStage1), seconds);
    public static void LogTimePassStage2(int seconds) => Record(nameof(LogTimePassStage2), seconds);
    public static void LogTimePassStage3(int seconds) => Record(nameof(LogTimePassStage3), seconds);
    public static void LogTimePassStage4(int seconds) => Record(nameof(LogTimePassStage4), seconds);
    public static void LogTimePassStage5(int seconds) => Record(nameof(LogTimePassStage5), seconds);
    public static void LogTimePassStage6(int seconds) => Record(nameof(LogTimePassStage6), seconds);

    public static void InappPurchaseSuccess(string productId, string source, string currency, string price)
        => Record(nameof(InappPurchaseSuccess), productId, source, currency, price);
}
