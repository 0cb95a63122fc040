/*
 * Serializable so Unity can store these entries in ManualDailyQuest's list.
 */
using System;

[Serializable]
public class DailyQuestUnit
{
    public EDailyQuest eDailyQuest;
}
