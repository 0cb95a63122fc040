/*
 * Persistent root object holding the data, daily quest and background managers assigned in the
 * inspector. The Instance getter loads and instantiates a prefab from Resources when no instance
 * exists yet. Awake registers the object as the instance, keeps it alive across scene loads and
 * caps the frame rate at 60, and Start warms up the leaderboard manager.
 */
using System;
using UnityEngine;
using GameEvents;
using Common.Utilities;
using Publish;
using Random = UnityEngine.Random;
using Gameplay;

public class GameInit : MonoBehaviour
{
    private const string GAME_INIT_PATH = "Prefabs/GameInitialization";

    private static GameInit instance;
    public static GameInit Instance
    {
        get
        {
            // Instantiate runs Awake on the new object, which already assigns instance; the
            // GetComponent result is then stored as well.
            if (instance == null)
            {
                var go = Resources.Load<GameObject>(GAME_INIT_PATH);
                var objIns = Instantiate(go);
                instance = objIns.GetComponent<GameInit>();
            }

            return instance;
        }

        private set
        {
            instance = value;
        }
    }

    [SerializeField]
    BinaryDataManager gameDataManager;
    public BinaryDataManager GameDataManager
    {
        get
        {
            return gameDataManager;
        }
    }

    [SerializeField]
    DailyQuestManager dailyQuestManager;

    public DailyQuestManager DailyQuestManager
    {
        get
        {
            return dailyQuestManager;
        }
    }


    [SerializeField]
    BackgroundManager backgroundManager;

    public BackgroundManager BackgroundManager
    {
        get
        {
            return backgroundManager;
        }
    }

    void Awake()
    {
        // Assigning here lets a copy already placed in a scene become the instance without the
        // prefab being loaded.
        instance = this;

        DontDestroyOnLoad(gameObject);
        ApplicationConfig();
    }

    void Start()
    {
        Debug.Log("GameInit SADASDASDASDAS assssssssssssssssssssss");
        Singleton<AndroidGGLeaderboardManager>.Instance.WarmUp();
    }

    

    void ApplicationConfig()
    {
        Application.targetFrameRate = 60;
    }
}
