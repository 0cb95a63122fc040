/*
 * Serializable holder for the current daily quest ID and its progress, both starting at zero, plus
 * a list of quest units that the constructor leaves unset.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class DailyQuestData
{
    private int currentDailyQuestID;
    private int currentProgress;
    public List<DailyQuestUnit> listDailyQuest;

    public DailyQuestData()
    {
        currentDailyQuestID = 0;
        currentProgress = 0;
    }

    public int CurrentDailyQuestID
    {
        get { return currentDailyQuestID; }
        set { currentDailyQuestID = value; }
    }

    public int CurrentProgress
    {
        get { return currentProgress; }
        set { currentProgress = value; }
    }
}
