using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The host's part that Unity plays: a save folder, the boot, some frames, a look at what the boot
/// produced, and the quit that saves it all. Usage: Example [save folder]
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        Application.persistentDataPath = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "stickman-runner");
        Directory.CreateDirectory(Application.persistentDataPath);
        Console.WriteLine("Save folder: " + Application.persistentDataPath);

        GameInit game = GameInit.Instance;
        EngineHost.Step(10);

        PlayerInGameAsset wallet = game.GameDataManager.PlayerInGameAsset;
        Console.WriteLine("Gold {0}, gems {1}, chips {2}, stamina {3}", wallet.Gold, wallet.Gem, wallet.Chip, wallet.Stamina);
        Console.WriteLine("Materials: headstone {0}, dog bone {1}, hot dog {2}, fire tail {3}, ice stone {4}",
            wallet.HeadstoneMaterial, wallet.DogBoneMaterial, wallet.HotdogMaterial, wallet.FireTailMaterial, wallet.IceStoneMaterial);

        DailyQuestData quests = game.DailyQuestManager.DailyQuestData;
        Console.WriteLine("Today's quest: {0} (quest {1} of {2}), progress {3}",
            quests.listDailyQuest[quests.CurrentDailyQuestID].eDailyQuest, quests.CurrentDailyQuestID + 1,
            quests.listDailyQuest.Count, game.DailyQuestManager.CurrentProgress);

        Application.Quit();
    }
}
