/// <summary>
/// Kinds of daily quest; each DailyQuestUnit holds one of them.
/// </summary>
public enum EDailyQuest
{
    KILLAGAME,
    RUNAGAME,
    KILLADAY,
    KILLBOSS,
    USESAVEME,
    USEPOWERUP
}
