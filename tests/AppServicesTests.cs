/*
 * Tests that drive the launched game's daily quests, notification rewards, rate prompt and sound
 * setting through their public calls. They then check the resulting state, what came back from the
 * saves after Restart or a bare EngineHost.Reset, and what was written to the error stream. The
 * daily quest tests point a private URL field either at TimeServer or at a one-shot loopback HTTP
 * responder, then run the lookup coroutine for two frames. Rate prompt tests change the cached
 * gameplay constructor asset and drop it in finally, so later tests load it again.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using System.Threading.Tasks;
using PushNotifications;
using TimeService;
using UnityEngine;
using Xunit;

public class AppServicesTests : LaunchedGameTest
{
    /// <summary>A one-request time service giving the body it is handed.</summary>
    static string ServeOnce(string body)
    {
        // Port 0 lets the system pick a free port; the listener is started before the URL is
        // returned, so the game's connection has something to reach.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        // Serves one connection on a pool thread and then stops listening, so a second request to
        // the same URL finds no server.
        Task.Run(() =>
        {
            using (TcpClient client = listener.AcceptTcpClient())
            {
                NetworkStream stream = client.GetStream();
                var reader = new StreamReader(stream, Encoding.ASCII);
                // Skips the request line and headers up to the blank line that ends them; null at
                // the end of the stream also stops the loop.
                while (!string.IsNullOrEmpty(reader.ReadLine()))
                {
                }
                // Content-Length counts the body's characters, which equals its byte count because
                // the reply is ASCII; an empty body gives a length of 0.
                byte[] reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n" + body);
                stream.Write(reply, 0, reply.Length);
            }
            listener.Stop();
        });
        return "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port + "/";
    }

    static void AskTime(DailyQuestManager quests, string url)
    {
        // Points the private timeServerUrl field at the given server, runs GetTimeServer as a
        // coroutine on the manager and gives it two frames to set currentTime.
        Set(quests, "timeServerUrl", url);
        quests.StartCoroutine(quests.GetTimeServer());
        EngineHost.Step(2);
    }

    /// <summary>
    /// Reads the private field holding the quest the manager has selected.
    /// </summary>
    static EDailyQuest Current(DailyQuestManager quests) { return Get<EDailyQuest>(quests, "currentDailyQuest"); }

    static void GoTo(DailyQuestManager quests, EDailyQuest quest)
    {
        // Starts from the selected quest and steps forward until the wanted one is current; each
        // step clears progress, so reports come after this.
        quests.SelectDailyQuest();
        while (Current(quests) != quest) quests.NextToDailyQuest();
    }

    /// <summary>A menu's rate asker; its check runs 0.2 s after Start.</summary>
    static RateAsker ShowRateAsker()
    {
        // The Animator goes into the private anim field and the rate panel starts as an inactive
        // child, so an active panel afterwards can only come from the asker's check.
        var asker = new GameObject("Rate Asker").AddComponent<RateAsker>();
        Set(asker, "anim", asker.gameObject.AddComponent<Animator>());
        asker.ratePanel = new GameObject("Rate Panel");
        asker.ratePanel.transform.SetParent(asker.transform);
        asker.ratePanel.SetActive(false);
        // Fifteen steps of 0.02 s, the rate Seconds uses, make 0.3 s, past the 0.2 s delay of the
        // check.
        EngineHost.Step(15);
        return asker;
    }

    /// <summary>
    /// Shortcut to the reward record that NotificationManager keeps and saves.
    /// </summary>
    static NotificationRewardData Reward() { return NotificationManager.Instance.notificationRewardData; }

    // Features

    [Fact]
    public void DailyQuests_TheServerTimeStartsTheDayAndProgressIsKept()
    {
        DailyQuestManager quests = Launch().DailyQuestManager;

        // TimeServer.Start gives the URL of a working time service; the fetched time must be
        // within a minute of the device clock either way.
        AskTime(quests, TimeServer.Start());
        Assert.InRange((DateTime.Now - quests.currentTime).TotalSeconds, -60, 60);
        // Refreshing with the fetched time records it as the last login.
        quests.RefreshDailyQuest(quests.currentTime);
        Assert.Equal(quests.currentTime, GameInit.Instance.GameDataManager.GameStatistics.LastLogin);
        EDailyQuest today = Current(quests);
        // Three units of progress on today's quest; Restart quits, which saves, resets the engine
        // and launches again, and both the quest and the progress must come back.
        quests.ReportData(today, 3);

        quests = Restart().DailyQuestManager;
        Assert.Equal(today, Current(quests));
        Assert.Equal(3, quests.CurrentProgress);
        // The whole round trip must write nothing to the error stream.
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void Notifications_AnOpenedRewardIsSavedAtOnce()
    {
        Launch();
        // Opening a notification whose data is Gold=500 stores that reward.
        PushService.Open(new Dictionary<string, object> { { "Gold", "500" } });

        // Reset ends the app without the quit that saves, so the reward found after the relaunch
        // shows it was written as the notification opened.
        EngineHost.Reset();
        Launch();
        Assert.Equal("Gold", Reward().RewardKey);
        Assert.Equal(500, Reward().RewardValue);
    }

    [Fact]
    public void RatePrompt_EveryFifthVisitAsksAndRatingOpensTheStoreForGood()
    {
        try
        {
            Launch();
            // A counter of 4 makes this visit the fifth: the show raises it to 5 and the panel
            // opens.
            ScriptableObjectData.GameplayConstructor.GameCounter = 4;
            RateAsker asker = ShowRateAsker();
            Assert.True(asker.ratePanel.activeSelf);

            // Rating opens the store page and sets the close trigger on the asker's Animator.
            asker.MakeChoice("Rate");
            Assert.Equal("market://details?id=com.pelvetro.StickmanRevenge", Application.LastOpenedURL);
            Assert.True(asker.GetComponent<Animator>().IsTriggerSet(HashAnim.hashClose));

            // After the restart the rated flag is back from the save, the panel stays shut and the
            // counter stays at 5.
            Restart();
            Assert.True(SoundManager.Instance.gameSettingData.gameRated);
            Assert.False(ShowRateAsker().ratePanel.activeSelf);
            Assert.Equal(5, ScriptableObjectData.GameplayConstructor.GameCounter);
        }
        finally
        {
            // Restart does not reload the cached asset holding the counter, so it is dropped here
            // even when an assertion fails.
            ForgetData("gameplayConstructor");
        }
    }

    // Rules, branches and error paths

    [Fact]
    public void DailyQuests_ANewQuestOnlyAfterMidnightOfTheNextDay()
    {
        GameInit game = Launch();
        DailyQuestManager quests = game.DailyQuestManager;
        // Last login at 10:00 on 1 May: a refresh at 23:59 the same day keeps progress 4 and the
        // login, and one at 00:00:01 on 2 May clears progress and records the new time.
        var lastLogin = new DateTime(2024, 5, 1, 10, 0, 0);
        game.GameDataManager.GameStatistics.LastLogin = lastLogin;
        quests.CurrentProgress = 4;

        quests.RefreshDailyQuest(new DateTime(2024, 5, 1, 23, 59, 0));
        Assert.Equal(4, quests.CurrentProgress);
        Assert.Equal(lastLogin, game.GameDataManager.GameStatistics.LastLogin);

        var nextDay = new DateTime(2024, 5, 2, 0, 0, 1);
        quests.RefreshDailyQuest(nextDay);
        Assert.Equal(0, quests.CurrentProgress);
        Assert.Equal(nextDay, game.GameDataManager.GameStatistics.LastLogin);
    }

    [Fact]
    public void DailyQuests_ABadTimeServerStatusFallsBackToTheDeviceClock()
    {
        DailyQuestManager quests = Launch().DailyQuestManager;

        // Status 0 with current_time 86400, one day after the Unix epoch: the answer is not used
        // and currentTime comes from the device clock, at most a minute before now.
        AskTime(quests, ServeOnce("{\"status\":0,\"current_time\":86400}"));

        Assert.InRange((DateTime.Now - quests.currentTime).TotalSeconds, 0, 60);

        // Set to the epoch first so a value left from the previous lookup cannot pass; an empty
        // body must also fall back to the device clock.
        quests.currentTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        AskTime(quests, ServeOnce(""));
        Assert.InRange((DateTime.Now - quests.currentTime).TotalSeconds, 0, 60);
    }

    [Fact]
    public void DailyQuests_PerGameQuestsKeepTheBestAndDailyOnesAddUp()
    {
        DailyQuestManager quests = Launch().DailyQuestManager;

        // RUNAGAME keeps the best single report: 5 then 3 leaves 5.
        GoTo(quests, EDailyQuest.RUNAGAME);
        quests.ReportData(EDailyQuest.RUNAGAME, 5);
        quests.ReportData(EDailyQuest.RUNAGAME, 3);
        Assert.Equal(5, quests.CurrentProgress);

        // USEPOWERUP adds its reports up, 1 + 2 = 3; a report for KILLBOSS, not the current quest,
        // changes nothing, and the saved data holds the same count as the manager.
        GoTo(quests, EDailyQuest.USEPOWERUP);
        quests.ReportData(EDailyQuest.USEPOWERUP, 1);
        quests.ReportData(EDailyQuest.USEPOWERUP, 2);
        quests.ReportData(EDailyQuest.KILLBOSS, 7);
        Assert.Equal(3, quests.CurrentProgress);
        Assert.Equal(3, quests.DailyQuestData.CurrentProgress);
    }

    [Fact]
    public void DailyQuests_TheDayStartsOnARandomQuestThenTheRestInOrder()
    {
        DailyQuestManager quests = Launch().DailyQuestManager;
        // The quest order saved at launch; its first entry is drawn at random.
        List<EDailyQuest> order = quests.DailyQuestData.listDailyQuest.Select(q => q.eDailyQuest).ToList();

        // Every other quest follows in enum order, each once, with the first one left out.
        Assert.Equal(Enum.GetValues<EDailyQuest>().Where(q => q != order[0]), order.Skip(1));
        // Moving on from a quest with progress 2 goes to the second entry and starts it at 0.
        quests.CurrentProgress = 2;
        quests.NextToDailyQuest();
        Assert.Equal(order[1], Current(quests));
        Assert.Equal(0, quests.CurrentProgress);

        // One more step for each remaining entry makes Count steps in all, so the ID ends one past
        // the last index and must still read Count after a restart.
        for (int i = 1; i < order.Count; i++)
            quests.NextToDailyQuest();
        quests = Restart().DailyQuestManager;
        Assert.Equal(order.Count, quests.DailyQuestData.CurrentDailyQuestID);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void DailyQuests_AFileWithForeignTypesIsRefused()
    {
        // A binary save holding a dictionary of strings instead of quest data: the load must
        // refuse it, start with no quests and log the type error.
        using (FileStream file = File.Create(Path.Combine(saveDir, "dailyQuestData.dat")))
            new BinaryFormatter().Serialize(file, new Dictionary<string, string>());

        Assert.Empty(Launch().DailyQuestManager.DailyQuestData.listDailyQuest);
        Assert.Contains("Unexpected type in daily quest data", errors.ToString());
    }

    [Fact]
    public void Notifications_ANonNumberAmountThrowsAndSavesNothing()
    {
        Launch();

        // An amount that is not a number throws FormatException out of Open; after a kill and
        // relaunch no reward key was saved.
        Assert.Throws<FormatException>(() => PushService.Open(new Dictionary<string, object> { { "Stamina", "lots" } }));

        EngineHost.Reset();
        Launch();
        Assert.Null(Reward().RewardKey);
    }

    [Fact]
    public void Notifications_TheLastRewardKeyWinsAndSaleOffForcesThePanel()
    {
        Launch();
        // Of the two reward keys the test expects Material Ice Stone, listed later, with 7; Sale
        // Off sets the forced panel flag and Campaign carries no reward.
        PushService.Open(new Dictionary<string, object>
        {
            { "Stamina", "2" }, { "Material Ice Stone", "7" }, { "Sale Off", "" }, { "Campaign", "spring" }
        });

        Assert.Equal("Material Ice Stone", Reward().RewardKey);
        Assert.Equal(7, Reward().RewardValue);
        Assert.True(Reward().isForceShowSaleOffPanel);
    }

    [Fact]
    public void Notifications_AnUnreadableFileStartsEmpty()
    {
        // A notification save cut off in the middle of its XML: launch starts with an empty reward
        // and, unlike the daily quest case, logs nothing.
        File.WriteAllText(Path.Combine(saveDir, "notifyRewardData.dat"), "<NotificationRewardData><RewardValue>x");

        Launch();

        Assert.Null(Reward().RewardKey);
        Assert.Equal("", errors.ToString());
    }

    [Fact]
    public void Notifications_TagsGoToThePushService()
    {
        Launch();
        // The tag reaches the push service once.
        NotificationManager.Instance.SendTag("hero3");
        Assert.Equal(new[] { "hero3" }, PushService.Tags);
    }

    [Fact]
    public void RatePrompt_OtherVisitsOnlyCount()
    {
        try
        {
            Launch();
            // One visit with the counter as loaded makes it 2 and keeps the panel shut.
            Assert.False(ShowRateAsker().ratePanel.activeSelf);
            Assert.Equal(2, ScriptableObjectData.GameplayConstructor.GameCounter);
        }
        finally
        {
            ForgetData("gameplayConstructor");
        }
    }

    [Fact]
    public void RatePrompt_TheBackKeyMeansLaterAndDeclineMeansNever()
    {
        try
        {
            Launch();
            ScriptableObjectData.GameplayConstructor.GameCounter = 4;
            RateAsker asker = ShowRateAsker();

            // Escape, read on the next step, closes the prompt like a later choice: the close
            // trigger is set but the game is not marked rated.
            EngineHost.PressKey(KeyCode.Escape);
            EngineHost.Step();
            Assert.True(asker.GetComponent<Animator>().IsTriggerSet(HashAnim.hashClose));
            Assert.False(SoundManager.Instance.gameSettingData.gameRated);

            // Declining marks the game rated, as rating does, but opens no URL.
            asker.MakeChoice("Decline");
            Assert.True(SoundManager.Instance.gameSettingData.gameRated);
            Assert.Null(Application.LastOpenedURL);
        }
        finally
        {
            ForgetData("gameplayConstructor");
        }
    }

    [Fact]
    public void Sound_EffectsPlayOnlyWhileSoundIsOn()
    {
        Launch();
        SoundManager sound = SoundManager.Instance;
        // The private AudioSource whose one-shots are counted.
        AudioSource sfx = Get<AudioSource>(sound, "sfxSource");

        // Two effects with sound on, then one after sound is turned off: only two one-shots play,
        // and the off setting comes back after a restart.
        sound.MakeSFXUISound(1);
        sound.MakeSFXPlayerSound(6);
        sound.gameSettingData.soundOn = false;
        sound.MakeSFXItemSound();

        Assert.Equal(2, sfx.PlayedOneShots.Count);
        Assert.False(Restart().GetComponent<SoundManager>().gameSettingData.soundOn);
    }
}
