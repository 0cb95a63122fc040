/*
 * Serializable list of main quest entries, each pairing a quest type with the index of the target
 * currently being pursued.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MainQuestData
{
    public List<SMainQuestStatus> listMainQuestStatus;
}

[Serializable]
public struct SMainQuestStatus
{
    public EMainQuest eMainQuest;
    private int currentTargetIndex;

    public int CurrentTargetIndex
    {
        get { return currentTargetIndex; }
        set { currentTargetIndex = value; }
    }
}
