/*
 * Accumulates the hero's and pet's bonus factors, health and skill timings. Callers add bonuses
 * through the setters and AddScoreSourceBonus. SetFinalSkillIndex then applies the duration and
 * cooldown factors to every skill and fills zero values with defaults, and ResetData zeroes
 * everything.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lưu dữ liệu của nhân vật và PET cũng như là các thuộc tính bonus của nhân vật và PET
/// </summary>
public class MainCharacterData : ScriptableObject
{
    [SerializeField] private float goldBonusFactor;
    [SerializeField] private float scoreBonusFactor;
    [SerializeField] private int health = 4;

    [SerializeField] private float reduceCoolDownFactor;
    [SerializeField] private float increaseDurationFactor;

    [Serializable]
    public struct SScoreSourceBonus
    {
        public string sourceName;
        public float bonusFactor;
    }

    /// <summary>
    /// Records each named score bonus; AddScoreSourceBonus also adds its value into
    /// scoreBonusFactor.
    /// </summary>
    public List<SScoreSourceBonus> listScoreSourceBonus = new List<SScoreSourceBonus>();
    [SerializeField] private SkillData[] listSkill = new SkillData[4];

    public int Health { get { return health; } set { health = value; } }

    public float GoldBonusFactor { get { return goldBonusFactor; } set { goldBonusFactor = value; } }
    public float ScoreBonusFactor { get { return scoreBonusFactor; } set { scoreBonusFactor = value; } }
    public SkillData[] ListSkill { get { return listSkill; } set { listSkill = value; } }
    public float ReduceCoolDownFactor { get { return reduceCoolDownFactor; } set { reduceCoolDownFactor = value; } }

    public float IncreaseDurationFactor { get { return increaseDurationFactor; } set { increaseDurationFactor = value; } }

    /// <summary>
    /// Duplicate names are kept as separate entries and both are summed, so adding 0.1 twice for
    /// one source raises scoreBonusFactor by 0.2.
    /// </summary>
    public void AddScoreSourceBonus(string sourceName, float value)
    {
        SScoreSourceBonus new_data;
        new_data.sourceName = sourceName;
        new_data.bonusFactor = value;
        listScoreSourceBonus.Add(new_data);
        scoreBonusFactor += value;
    }

    public void SetFinalSkillIndex()
    {
        for (int k = 0; k < listSkill.Length; k++)
        {
            // Example: duration 10 with IncreaseDurationFactor 0.5 becomes 15, and cooldown 10
            // with ReduceCoolDownFactor 0.2 becomes 8. Calling the method again scales the already
            // scaled values once more.
            listSkill[k].Duration *= (1 + IncreaseDurationFactor);
            listSkill[k].Cooldown *= (1 - ReduceCoolDownFactor);
            // A zero after scaling gets a default: skill 0 gets only a 0.3 cooldown, and every
            // other skill a 12 duration and 50 cooldown. So right after ResetData this produces
            // exactly those defaults.
            if (k == 0)
            {
                if (listSkill[k].Cooldown == 0)
                    listSkill[k].Cooldown = 0.3f;
            }
            else
            {
                if (listSkill[k].Duration == 0)
                    listSkill[k].Duration = 12;
                if (listSkill[k].Cooldown == 0)
                    listSkill[k].Cooldown = 50;
            }
        }
    }

    public void ResetData()
    {
        // Health goes to 0 here, not to the serialized default of 4.
        health = 0;
        goldBonusFactor = 0;
        scoreBonusFactor = 0;
        reduceCoolDownFactor = 0;
        increaseDurationFactor = 0;
        for (int k = 0; k < ListSkill.Length; k++)
        {
            ListSkill[k].Cooldown = 0;
            ListSkill[k].Duration = 0;
        }
        listScoreSourceBonus.Clear();
    }
}
