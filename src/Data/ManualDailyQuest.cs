using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every daily quest the game can hand out; DailyQuestManager builds a day's order from it.
/// </summary>
public class ManualDailyQuest : ScriptableObject
{
    public List<DailyQuestUnit> listDailyQuest = new List<DailyQuestUnit>();
}
