/*
 * Keeps a sequence of daily quests and the player's progress on the current one, stored in a
 * binary file under the persistent data path. Start loads the file, or creates it with a fresh
 * selection if it doesn't exist. Gameplay feeds values in through ReportData, and NextToDailyQuest
 * moves through the sequence. RefreshDailyQuest re-rolls the sequence once the last login's day
 * has passed. Nothing is written to disk until SaveDailyQuestData runs: on quit, on focus loss,
 * and right after a new file is created. currentDailyQuest and currentProgress mirror the matching
 * fields of dailyQuestData and must be updated together.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using SimpleJSON;

public class DailyQuestManager : MonoBehaviour
{
    [SerializeField]
    private EDailyQuest currentDailyQuest;

    [SerializeField]
    private int currentProgress;

    [SerializeField]
    private DailyQuestData dailyQuestData;

    /// <summary>
    /// Starts at the Unix epoch in UTC so GetTimeServer can add a seconds count to it.
    /// </summary>
    public DateTime currentTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);

    [SerializeField]
    private string timeServerUrl = "http://api.time-service.example/v1/time";

    private void Start()
    {
        LoadDailyQuestData();
    }

    public void SelectDailyQuest()
    {
        if (dailyQuestData == null)
            return;

        // The previous sequence is discarded and rebuilt from the catalogue in
        // ScriptableObjectData.ManualDailyQuest.
        dailyQuestData.listDailyQuest = new List<DailyQuestUnit>();

        // Unity's integer Random.Range excludes its upper bound, so any catalogue index can be
        // chosen; the catalogue must not be empty.
        DailyQuestUnit select = ScriptableObjectData.ManualDailyQuest.listDailyQuest[UnityEngine.Random.Range(0, ScriptableObjectData.ManualDailyQuest.listDailyQuest.Count)];

        dailyQuestData.listDailyQuest.Add(select);

        // The remaining entries are appended in catalogue order, skipping the one already placed
        // first. For a catalogue [A, B, C, D] with C drawn, the result is [C, A, B, D].
        for (int i = 0; i < ScriptableObjectData.ManualDailyQuest.listDailyQuest.Count; i++)
        {
            select = ScriptableObjectData.ManualDailyQuest.listDailyQuest[i];
            if (dailyQuestData.listDailyQuest.Contains(select))
                continue;

            dailyQuestData.listDailyQuest.Add(select);
        }

        // Progress is reset, but nothing is saved here; callers rely on a later
        // SaveDailyQuestData.
        dailyQuestData.CurrentDailyQuestID = 0;
        dailyQuestData.CurrentProgress = 0;
        currentProgress = 0;
        currentDailyQuest = dailyQuestData.listDailyQuest[0].eDailyQuest;
    }

    public void NextToDailyQuest()
    {
        // Once the index passes the last quest it equals listDailyQuest.Count, and the guard below
        // leaves currentDailyQuest and currentProgress as they were.
        dailyQuestData.CurrentDailyQuestID++;
        dailyQuestData.CurrentProgress = 0;
        if (dailyQuestData.CurrentDailyQuestID < dailyQuestData.listDailyQuest.Count)
        {
            currentProgress = 0;
            currentDailyQuest = dailyQuestData.listDailyQuest[dailyQuestData.CurrentDailyQuestID].eDailyQuest;
        }
    }

    private void LoadDailyQuestData()
    {
        string file = "/dailyQuestData.dat";

        if (File.Exists(Application.persistentDataPath + file))
        {
            BinaryFormatter bnFormatter = new BinaryFormatter();
            // The binder limits which types the stream may create while it is read back.
            bnFormatter.Binder = new DailyQuestDataBinder();

            using (FileStream fileStream = File.Open(Application.persistentDataPath + file, FileMode.Open))
            {
                dailyQuestData = (DailyQuestData)bnFormatter.Deserialize(fileStream);
                fileStream.Close();
            }
        }
        else
        {
            // A new file is written first because SaveDailyQuestData opens the file with
            // FileMode.Open, which needs the file to exist.
            BinaryFormatter bnFormatter = new BinaryFormatter();
            FileStream fileStream = File.Create(Application.persistentDataPath + file);

            dailyQuestData = new DailyQuestData();
            dailyQuestData.listDailyQuest = new List<DailyQuestUnit>();
            bnFormatter.Serialize(fileStream, dailyQuestData);
            fileStream.Close();

            // A first run gets a fresh selection, and that selection is saved over the empty
            // placeholder.
            SelectDailyQuest();
            SaveDailyQuestData();
    }

        // Past the last quest, as NextToDailyQuest leaves it, currentDailyQuest keeps its value.
        currentProgress = dailyQuestData.CurrentProgress;
        // Restores the cached quest from the saved index. With a fresh file this is the quest that
        // SelectDailyQuest put first.
        if (dailyQuestData.CurrentDailyQuestID < dailyQuestData.listDailyQuest.Count)
            currentDailyQuest = dailyQuestData.listDailyQuest[dailyQuestData.CurrentDailyQuestID].eDailyQuest;
    }

    private void SaveDailyQuestData()
    {
        string file = "/dailyQuestData.dat";

        BinaryFormatter bnFormatter = new BinaryFormatter();

        // FileMode.Open writes over the file from its start.
        FileStream fileStream = File.Open(Application.persistentDataPath + file, FileMode.Open);

        bnFormatter.Serialize(fileStream, dailyQuestData);
        fileStream.Close();
    }

    public DailyQuestData DailyQuestData
    {
        get
        {
            return dailyQuestData;
        }
    }

    public int CurrentProgress
    {
        get
        {
            return currentProgress;
        }
        set
        {
            currentProgress = value;
            // Writing through to dailyQuestData means the next save picks up the change.
            dailyQuestData.CurrentProgress = value;
        }
    }

    void OnApplicationQuit()
    {
        SaveDailyQuestData();
    }

    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            // Focus loss is the only save point besides quitting and the first-run save.
            SaveDailyQuestData();
        }
    }

    public void ReportData(EDailyQuest dailyQuest, int data)
    {
        // Report data only EDailyQuest is currentDailyQuest
        if (dailyQuest == currentDailyQuest)
        {
            switch (dailyQuest)
            {
                case EDailyQuest.KILLAGAME:

                case EDailyQuest.RUNAGAME:
                    // KILLAGAME and RUNAGAME keep the best single value. With progress 30, a
                    // report of 25 changes nothing and a report of 40 sets it to 40.
                    if (data > currentProgress)
                        CurrentProgress = data;
                    break;

                case EDailyQuest.KILLADAY:

                case EDailyQuest.KILLBOSS:
                case EDailyQuest.USESAVEME:
                case EDailyQuest.USEPOWERUP:
                    // KILLADAY, KILLBOSS, USESAVEME and USEPOWERUP add the reported amount, for
                    // example 3 + 2 = 5. Other quest types are ignored.
                    CurrentProgress += data;
                    break;
            }
        }
    }

    /// <summary>
    /// Coroutine; currentTime is only valid after it completes. On a status other than 1, or no
    /// answer, it falls back to the device clock.
    /// </summary>
    public IEnumerator GetTimeServer()
    {
        WWW getTime = new WWW(timeServerUrl);
        yield return getTime;
        JSONNode json = JSON.Parse(getTime.text);
        if (json != null && json["status"].AsInt == 1)
        {
            // current_time is read as seconds and added to currentTime. The result is then
            // converted to the device's local time zone.
            currentTime = currentTime.AddSeconds(json["current_time"].AsDouble).ToLocalTime();
        }
        else
        {
            currentTime = DateTime.Now;
        }
    }

    public void RefreshDailyQuest(DateTime currentTime)
    {
        DateTime lastLogin = GameInit.Instance.GameDataManager.GameStatistics.LastLogin;
        // Only the date of the last login matters. .Date drops the 21:00 set here, so the
        // threshold below is midnight at the start of the next day.
        DateTime dayQuestEnd = new DateTime(lastLogin.Year, lastLogin.Month, lastLogin.Day, 21,0,0, System.DateTimeKind.Utc);

        // A login stored on day D triggers a new selection for any currentTime after 00:00 of D+1.
        // The parameter hides the field of the same name.
        if (dayQuestEnd.Date.AddDays(1) < currentTime)
        {
            SelectDailyQuest();
            // Updating LastLogin stops the sequence from being re-rolled again on the same day.
            GameInit.Instance.GameDataManager.GameStatistics.LastLogin = currentTime;
        }
    }

    private sealed class DailyQuestDataBinder : SerializationBinder
    {
        /// <summary>
        /// Resolves the assembly-qualified name and rejects anything IsAllowed refuses, so
        /// deserialization stops with an exception.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type type = Type.GetType(typeName + ", " + assemblyName);
            if (type == null || !IsAllowed(type))
                throw new SerializationException("Unexpected type in daily quest data: " + typeName);
            return type;
        }

        /// <summary>
        /// Arrays are checked by their element type. The only generic allowed is List&lt;T&gt;, and
        /// each of its type arguments must pass. Everything else must be a primitive, enum, string,
        /// DateTime, or a type from DailyQuestData's assembly. A Dictionary&lt;,&gt; is therefore
        /// rejected, while a List&lt;DailyQuestUnit&gt; is accepted when DailyQuestUnit lives in
        /// that assembly.
        /// </summary>
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());

            if (type.IsGenericType)
            {
                if (type.GetGenericTypeDefinition() != typeof(List<>))
                    return false;
                foreach (Type argument in type.GetGenericArguments())
                {
                    if (!IsAllowed(argument))
                        return false;
                }
                return true;
            }

            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(DateTime)
                || type.Assembly == typeof(DailyQuestData).Assembly;
        }
    }
}
