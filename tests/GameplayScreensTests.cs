/*
 * Drives the gameplay scene through its end-of-run screens and judges them by their visible state:
 * the pause panel and the time scale, the save-me panel's cost, gold and countdown texts, and the
 * lose screen's score, gold and high-score icon. Each test loads the scene, starts a run and then
 * advances the engine host by frames or by seconds, so the order of calls matches what a player
 * would trigger. Wallet gold, requested ad placements, analytics events and the toast text are
 * read back to show what each button spent or granted.
 */
using Gameplay;
using UnityEngine;
using Xunit;

/// <summary>The run's screens: pause, save-me and the lose screen.</summary>
public class GameplayScreensTests : GameplayTest
{
    [Fact]
    public void Pause_BackKeyFreezesTheRunAndTheResumeButtonGoesOn()
    {
        LoadGameplay();
        StartRun();
        // Thirty frames of running give the hero a position that later comparisons can use to tell
        // a frozen run from a moving one.
        EngineHost.Step(30);
        EngineHost.PressKey(KeyCode.Escape);
        // One frame lets the Escape press be handled before the time scale and the panel are
        // checked.
        EngineHost.Step();
        Assert.Equal(0f, Time.timeScale);
        Assert.True(pause.gameObject.activeSelf);
        // The distance label is the raw DistanceRun value followed by " m".
        Assert.Equal(cacher.PlayerScoreManager.DistanceRun + " m", pause.textCurrentDistance.text);
        float x = Hero.transform.position.x;
        // With the time scale at 0, twenty more frames must leave the hero's x exactly where it
        // was.
        EngineHost.Step(20);
        Assert.Equal(x, Hero.transform.position.x);
        pause.HideCanvas();
        Assert.Equal(HashAnim.hashHideCanvas, pause.GetComponent<Animator>().LastPlayedState);
        // Resume is checked without a frame step, so the time scale is back to 1 and the panel is
        // inactive as soon as the call returns.
        pause.Resume();
        Assert.Equal(1f, Time.timeScale);
        Assert.False(pause.gameObject.activeSelf);
        EngineHost.Step(20);
        Assert.True(Hero.transform.position.x > x);
        Assert.False(pause.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void SaveMe_GoldThenVideoReviveAndTheThirdDeathEndsTheRun()
    {
        LoadGameplay();
        StartRun();
        Die();
        // The first death offers a revive for 1000 gold while the wallet holds exactly 1000, so
        // paying with gold empties it. The countdown starts at 5.
        Assert.Equal("1000", saveMe.textRebornCost.text);
        Assert.Equal("1000", saveMe.textGold.text);
        Assert.Equal("5", saveMe.textCountDown.text);
        // The argument picks the payment: false pays with gold, true plays a video.
        saveMe.UseSaveMe(false);
        Assert.Equal(0, Wallet.Gold);
        SaveMeHidden();
        Assert.True(Hero.anim.IsTriggerSet(HashAnim.rebornHashAnim));
        Assert.True(Hero.rebornEffect.activeSelf);
        RebornClip();
        // A little over two seconds after the reborn clip, the hero is back in the run state at
        // speed 6.
        Seconds(2.1f);
        Assert.Same(Hero.runState, Hero.CurrentState);
        Assert.Equal(6f, Movement.currentSpeed);

        Die();
        // The second death doubles the cost to 2000, more than the 0 gold left, so this revive
        // goes through the video path and requests the placement named SaveMe.
        Assert.Equal("2000", saveMe.textRebornCost.text);
        saveMe.UseSaveMe(true);
        EngineHost.Step();
        Assert.Equal(new[] { "SaveMe" }, Services.AdsManager.Placements);
        SaveMeHidden();
        RebornClip();
        Seconds(2.1f);
        Assert.Same(Hero.runState, Hero.CurrentState);

        // The third death skips the save-me panel and opens the lose screen directly.
        Die();
        Assert.False(saveMe.gameObject.activeSelf);
        Assert.True(lose.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void SaveMe_WithoutEnoughGoldKeepsTheGoldAndTheCountdownEndsTheRun()
    {
        // Taking one gold leaves 999, one short of the 1000 the first revive costs.
        Wallet.ModifyAsset(AssetId.GOLD_ID, -1, true);
        LoadGameplay();
        StartRun();
        Die();
        saveMe.UseSaveMe(false);
        Assert.Equal(999, Wallet.Gold);
        Assert.Contains(AnalyticsManager.Events, e => e.Name == "UseGoldSaveMe" && (string)e.Args[0] == "failed");
        // After five seconds the countdown text reads "1" rather than 0, and the panel has already
        // played its hide animation.
        Seconds(5);
        Assert.Equal(HashAnim.hashHideCanvas, saveMe.GetComponent<Animator>().LastPlayedState);
        Assert.Equal("1", saveMe.textCountDown.text);
        SaveMeHidden();
        // The lose screen follows 0.4 s after the save-me panel is hidden, and the hero stays in
        // the die state.
        Seconds(0.4f);
        Assert.True(lose.gameObject.activeSelf);
        Assert.Same(Hero.dieState, Hero.CurrentState);
    }

    [Fact]
    public void Video_UnavailableBlocksTheSaveMeVideoAndTheBonusFails()
    {
        Services.AdsManager.VideoAvailable = false;
        LoadGameplay();
        StartRun();
        Die();
        saveMe.UseSaveMe(true);
        EngineHost.Step();
        // With no video available, no placement is requested, and the "Block Video" child is shown
        // over the panel.
        Assert.Empty(Services.AdsManager.Placements);
        Assert.True(saveMe.transform.Find("Block Video").gameObject.activeSelf);
        saveMe.EndRun();
        SaveMeHidden();
        Seconds(0.4f);
        // The lose screen hides its video-reward button, and forcing the call anyway only shows
        // the failure toast and leaves the gold unchanged.
        Assert.False(lose.btnVideoReward.activeSelf);
        int gold = Wallet.Gold;
        lose.VideoReward();
        EngineHost.Step();
        Assert.Equal("Video Reward Failed!", toast.text);
        Assert.Equal(gold, Wallet.Gold);
    }

    [Fact]
    public void Lose_ShowsScoreAndGoldGrantsItAndTheVideoDoublesIt()
    {
        LoadGameplay();
        StartRun();
        EngineHost.Step(50);
        // The wallet starts this run at 1000 gold. Picking up 150 makes it 1150 once the lose
        // screen grants the run's gold, and the video reward adds the 150 again, giving 1300 with
        // a label of "300".
        Pick(EGameplayItem.GOLD, 150);
        int score = cacher.PlayerScoreManager.TotalScore;
        Assert.True(score > 0);
        Die();
        saveMe.EndRun();
        SaveMeHidden();
        Seconds(0.4f);
        Assert.True(lose.gameObject.activeSelf);
        Assert.NotNull(lose.imageHero.sprite);
        Assert.Equal(score.ToString(), lose.textBaseScore.text);
        Assert.Equal(cacher.PlayerScoreManager.DistanceRun.ToString(), lose.textDistance.text);
        Assert.StartsWith("150 ", lose.textGold.text);
        Assert.Equal(1150, Wallet.Gold);
        Assert.Equal(score, GameInit.Instance.GameDataManager.GameStatistics.TheLastScore);
        Assert.Contains(Social.ReportedScores, r => r.Value == score);
        Assert.Contains(AnalyticsManager.Events, e => e.Name == "LogTimeEndGame");
        // The high score and its icon are checked only after 2.2 s, so they update some time after
        // the screen opens.
        Seconds(2.2f);
        Assert.Equal(score, GameInit.Instance.GameDataManager.GameStatistics.HighScore);
        Assert.True(lose.iconHighScore.activeSelf);
        lose.VideoReward();
        EngineHost.Step();
        Assert.Equal(1300, Wallet.Gold);
        Assert.Equal("300", lose.textGold.text);
        Assert.False(lose.btnVideoReward.activeSelf);
        Assert.Equal("Gold x2", toast.text);
        NoErrors();
    }

    [Fact]
    public void Lose_NoNewHighScoreBelowTheOldOne()
    {
        // A stored high score of 100000 is beyond what a run that dies at once can reach, so it
        // must stay unchanged.
        GameInit.Instance.GameDataManager.GameStatistics.HighScore = 100000;
        LoadGameplay();
        StartRun();
        Die();
        saveMe.EndRun();
        SaveMeHidden();
        Seconds(2.5f);
        Assert.Equal(100000, GameInit.Instance.GameDataManager.GameStatistics.HighScore);
        Assert.False(lose.iconHighScore.activeSelf);
    }
}
