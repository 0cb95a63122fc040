using Gameplay;
using GameEvents;
using Common.Utilities;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

public class GameDataRestore : MonoBehaviour
{
    
}
///<summary>
///<para>To don't break done features thereby</para>
///<para>we just need to add this field to save the new</para>
///<para>feature</para>
///</summary>
public class SaveData
{
    public int gold;
    public int stamina;
    public int headstoneMaterial;
    public int dogBoneMaterial;
    public int hotdogMaterial;
    public int fireTailMaterial;
    public int iceStoneMaterial;
    /// <summary>
    /// Fixed slot counts: six pet entries, six hero entries and eight quest entries, each holding
    /// one JSON string.
    /// </summary>
    public string[] arrJsonPetData = new string[6];
    public string[] arrJsonHeroData = new string[6];
    public string[] arrJsonQuestData = new string[8];
}
public class JsonPetData
{
    public int level;
    public bool unlocked;
}

public class JsonHeroData
{
    public bool unlocked;
    /// <summary>
    /// This array has no default and stays null until assigned.
    /// </summary>
    public int[] levelSkill;
}
public class SentJsonData
{
    public string data;
}
public class JsonMainQuestData
{
    public EMainQuest eMainQuest;
    public int currentTargetIndex;
    public int currentProgresss;
}
