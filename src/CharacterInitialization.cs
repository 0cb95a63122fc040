/*
 * Asset with one character's starting health, score and gold bonuses, unlock price, free flag and
 * display name.
 */
using UnityEngine;

/// <summary>
/// Khởi tạo chỉ số và tên của nhân vật
/// </summary>
public class CharacterInitialization : ScriptableObject
{
    [SerializeField] private bool isFreeCharacter;

    [SerializeField] private int health;
    [SerializeField] private float scoreBonus;
    [SerializeField] private float goldBonus;
    [SerializeField] private float unlockPrice;
    /// <summary>
    /// Health and the two bonuses are read-only from code. The free flag, price and name have
    /// setters, so other code can change them on the asset.
    /// </summary>
    [SerializeField] private string heroName = "Zed";

    public int Health { get { return health; } }
    public float ScoreBonus { get { return scoreBonus; } }
    public float GoldBonus { get { return goldBonus; } }
    public bool IsFreeCharacter { get { return isFreeCharacter; } set { isFreeCharacter = value; } }
    public float UnlockPrice { get { return unlockPrice; } set { unlockPrice = value; } }
    public string HeroName { get { return heroName; } set { heroName = value; } }
}
