/*
 * Asset holding the selected hero and pet ids, game mode and game counter, which callers read and
 * overwrite through the properties. It also holds read-only video gold and stamina rewards, 500
 * and 3 unless changed in the inspector.
 */
using Gameplay;
using UnityEngine;

public class GameplayConstructor : ScriptableObject
{
    [SerializeField] private int heroID;
    [SerializeField] private int petID;
    [SerializeField] private int gameCounter;
    [SerializeField] private GameMode gameMode;
    [SerializeField] private int videoGoldReward = 500;
    [SerializeField] private int videoStaminaReward = 3;

    public int HeroID { get { return heroID; } set { heroID = value; } }
    public int PetID { get { return petID; } set { petID = value; } }
    public int GameCounter { get { return gameCounter; } set { gameCounter = value; } }
    public GameMode GameMode { get { return gameMode; } set { gameMode = value; } }
    public int VideoGoldReward { get { return videoGoldReward; } }
    public int VideoStaminaReward { get { return videoStaminaReward; } }

    /// <summary>
    /// Puts the session values back to hero 0, pet -1, normal mode and counter 1; the video reward
    /// amounts are left unchanged.
    /// </summary>
    public void ClearData()
    {
        heroID = 0;
        petID = -1;
        gameMode = GameMode.NORMAL;
        gameCounter = 1;
    }
}
