/*
 * Each property passes its own static cache field and a Resources path to Load, which fills the
 * field on the first read and returns the cached asset afterwards. A missing asset leaves the
 * field null, so every later read tries the load again and logs the error again. The caches are
 * static, so one asset of each kind is shared by all callers for the whole process.
 */
using SpinWheel.Model;
using UnityEngine;

/// <summary>
/// Hands out the game's data assets, each loaded once from Resources on first use.
/// </summary>
public static class ScriptableObjectData
{
    private static GameplayConstructor gameplayConstructor;
    private static MainCharacterData mainCharacterData;
    private static ManualDailyQuest manualDailyQuest;
    private static ManualPowerUpData manualPowerUpData;
    private static ItemDatabase itemDatabase;
    private static SpinRewardData spineRewardData;

    public static GameplayConstructor GameplayConstructor { get { return Load(ref gameplayConstructor, "Data/GameplayConstructor"); } }
    public static MainCharacterData MainCharacterData { get { return Load(ref mainCharacterData, "Data/MainCharacterData"); } }
    public static ManualDailyQuest ManualDailyQuest { get { return Load(ref manualDailyQuest, "Data/ManualDailyQuest"); } }
    public static ManualPowerUpData ManualPowerUpData { get { return Load(ref manualPowerUpData, "Data/ManualPowerUpData"); } }
    public static ItemDatabase ItemDatabase { get { return Load(ref itemDatabase, "Data/ItemDatabase"); } }
    public static SpinRewardData SpineRewardData { get { return Load(ref spineRewardData, "Data/SpinRewardData"); } }

    /// <summary>
    /// The ref parameter lets one generic helper fill whichever field the caller passes; with T
    /// bound to ScriptableObject, the null check uses Unity's object comparison.
    /// </summary>
    private static T Load<T>(ref T data, string path) where T : ScriptableObject
    {
        if (data == null)
        {
            data = Common.Utilities.Utilities.LoadScriptableObject<T>(path);
        }
        return data;
    }
}
