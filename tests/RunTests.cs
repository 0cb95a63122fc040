/*
 * Plays runs in the gameplay scene and checks the hero's state machine, movement, camera follow,
 * HUD cooldowns, pickups, damage and revive immunity. It also covers skills, carried power-ups,
 * the boss finish and the stage backgrounds. Each test starts from LoadGameplay and StartRun, then
 * advances the engine by frames or seconds and reads the hero's CurrentState against its state
 * objects. Contacts between objects are raised explicitly through the engine host, so landing,
 * leaving the ground and picking items up happen only when a test calls for them.
 */
using System.Linq;
using Gameplay;
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The run: hero, states, HUD, items, combat, skills, power-ups, boss finish, background.</summary>
public class RunTests : GameplayTest
{
    /// <summary>
    /// Triggers a skill slot by invoking the onClick of the Button on that slot's object.
    /// </summary>
    void Press(int skill) { skills[skill].GetComponent<Button>().onClick.Invoke(); }

    [Fact]
    public void Run_HeroSpawnsStartsJumpsAttacksCollectsAndDies()
    {
        LoadGameplay();
        Assert.Equal("Player", Hero.tag);
        StartRun();
        Assert.Same(Hero.runState, Hero.CurrentState);
        Assert.Equal(HashAnim.hashShowCanvas, canvas.GetComponent<Animator>().LastPlayedState);
        float startX = Hero.transform.position.x;
        EngineHost.Step(50);
        // Fifty frames move the hero between 5.5 and 6.5 units and count 5 or 6 metres, and the
        // camera follows 3 units ahead to three decimals.
        Assert.InRange(Hero.transform.position.x - startX, 5.5f, 6.5f);
        Assert.InRange(cacher.PlayerScoreManager.DistanceRun, 5, 6);
        Assert.Equal(Hero.transform.position.x + 3, cacher.CamFollow.transform.position.x, 3);

        jumpButton.onClick.Invoke();
        // The jump press alone is not the whole transition: the hero shows jump1 once ground
        // contact has ended.
        EngineHost.EndContact(Hero.gameObject, ground);
        Assert.Same(Hero.jump1State, Hero.CurrentState);
        EngineHost.Step(25);
        Assert.Same(Hero.fallState, Hero.CurrentState);
        // Attacking in the air uses the jump-attack state and fills the cooldown to 1. Finishing
        // the animation returns the hero to falling, not running.
        Press(0);
        Assert.Same(Hero.jumpAttackState, Hero.CurrentState);
        Assert.Equal(1f, cooldowns[0].fillAmount);
        Hero.FinishAttackAnimation();
        Assert.Same(Hero.fallState, Hero.CurrentState);
        // After landing, twenty frames bring back the run state with the cooldown already emptied,
        // so a ground attack is possible right away.
        EngineHost.Contact(Hero.gameObject, ground, false);
        EngineHost.Step(20);
        Assert.Same(Hero.runState, Hero.CurrentState);
        Assert.Equal(0f, cooldowns[0].fillAmount);
        Press(0);
        Assert.Same(Hero.runAttackState, Hero.CurrentState);
        Hero.FinishAttackAnimation();
        Assert.Same(Hero.runState, Hero.CurrentState);

        Pick(EGameplayItem.GOLD, 5);
        Assert.Equal(5, cacher.PlayerGoldManager.CollectedGold);
        int health = ScriptableObjectData.MainCharacterData.Health;
        // A 1-point hit lowers health by exactly 1 and does not interrupt the run state.
        HitHero(1);
        Assert.Equal(health - 1, cacher.PlayerHealth.CurrentHealth);
        Assert.Same(Hero.runState, Hero.CurrentState);
        Die();
        Assert.Same(Hero.dieState, Hero.CurrentState);
        Assert.True(Hero.anim.IsTriggerSet(HashAnim.dieHashAnim));
        // Death stops movement at speed 0, hides the HUD canvas and opens the save-me panel.
        Assert.Equal(0f, Movement.currentSpeed);
        Assert.Equal(HashAnim.hashHideCanvas, canvas.GetComponent<Animator>().LastPlayedState);
        Assert.True(saveMe.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void Jump_ThirdPressInTheAirIsIgnoredUntilLanding()
    {
        LoadGameplay();
        StartRun();
        jumpButton.onClick.Invoke();
        EngineHost.EndContact(Hero.gameObject, ground);
        EngineHost.Step(5);
        // The second press in the air gives jump2. A third press leaves the vertical velocity
        // unchanged, and a press while falling does not turn it upward.
        jumpButton.onClick.Invoke();
        Assert.Same(Hero.jump2State, Hero.CurrentState);
        EngineHost.Step(5);
        float rising = Movement.VerticleVelocity();
        jumpButton.onClick.Invoke();
        Assert.Equal(rising, Movement.VerticleVelocity());
        EngineHost.Step(30);
        Assert.Same(Hero.fallState, Hero.CurrentState);
        jumpButton.onClick.Invoke();
        Assert.True(Movement.VerticleVelocity() < 0);
        EngineHost.Contact(Hero.gameObject, ground, false);
        EngineHost.Step(2);
        Assert.Same(Hero.runState, Hero.CurrentState);
        // Landing returns to the run state and clears both jump flags, so the next jumps are
        // allowed again.
        Assert.False(Hero.jumped1 || Hero.jumped2);
    }

    [Fact]
    public void Attack_PressDuringCooldownIsIgnored()
    {
        LoadGameplay();
        StartRun();
        Press(0);
        Hero.FinishAttackAnimation();
        // A press inside skill 0's cooldown leaves the hero running. It works again once the
        // configured Cooldown seconds have passed.
        Press(0);
        Assert.Same(Hero.runState, Hero.CurrentState);
        Seconds(ScriptableObjectData.MainCharacterData.ListSkill[0].Cooldown);
        Press(0);
        Assert.Same(Hero.runAttackState, Hero.CurrentState);
    }

    [Fact]
    public void Hit_IgnoredFromReviveUntilTheRebornBlastEnds()
    {
        LoadGameplay();
        StartRun();
        Die();
        saveMe.UseSaveMe(false);
        SaveMeHidden();
        // Hits of 100 during the revive and right after the reborn clip take no health. Once 0.6 s
        // more have passed, a 1-point hit counts again.
        HitHero(100);
        RebornClip();
        HitHero(100);
        Assert.Same(Hero.runState, Hero.CurrentState);
        Assert.Equal(ScriptableObjectData.MainCharacterData.Health, cacher.PlayerHealth.CurrentHealth);
        Seconds(0.6f);
        HitHero(1);
        Assert.Equal(ScriptableObjectData.MainCharacterData.Health - 1, cacher.PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void Pickups_OnlyTheHeroCollectsAndEachOnce()
    {
        LoadGameplay();
        StartRun();
        var gold = Pick(EGameplayItem.GOLD, 5);
        // Touching the hero again after the pickup adds nothing. A reactivated coin touched by the
        // ground is not collected either, so the total stays 5.
        EngineHost.Contact(Hero.gameObject, gold, true);
        gold.SetActive(true);
        EngineHost.Contact(ground, gold, true);
        Assert.Equal(5, cacher.PlayerGoldManager.CollectedGold);
    }

    [Fact]
    public void Pickups_DualGoldAndDualScoreDoubleForTheirSecondsAndHealthStopsAtItsMaximum()
    {
        LoadGameplay();
        StartRun();
        // Both doubling pickups get value 2, and the 2.1 s wait later is long enough for both to
        // have expired.
        Pick(EGameplayItem.DUALGOLD, 2);
        Pick(EGameplayItem.DUALSCORE, 2);
        Pick(EGameplayItem.GOLD, 5);
        EngineHost.Step(25);
        // While doubled, the score is twice the distance run plus at most 2.
        Assert.InRange(cacher.PlayerScoreManager.TotalScore, 2 * cacher.PlayerScoreManager.DistanceRun, 2 * cacher.PlayerScoreManager.DistanceRun + 2);
        Seconds(2.1f);
        Pick(EGameplayItem.GOLD, 5);
        // The first 5 gold was doubled to 10 and the second counted as 5, giving 15. After that,
        // score grows one point per metre, within 1.
        Assert.Equal(15, cacher.PlayerGoldManager.CollectedGold);
        int score = cacher.PlayerScoreManager.TotalScore, distance = cacher.PlayerScoreManager.DistanceRun;
        EngineHost.Step(25);
        Assert.InRange(cacher.PlayerScoreManager.TotalScore - score, cacher.PlayerScoreManager.DistanceRun - distance - 1, cacher.PlayerScoreManager.DistanceRun - distance + 1);

        // Health after a 2-point hit and a 5-point heal equals the configured maximum, so healing
        // stops at the cap.
        HitHero(2);
        Pick(EGameplayItem.PLUSHEALTH, 5);
        Assert.Equal(ScriptableObjectData.MainCharacterData.Health, cacher.PlayerHealth.CurrentHealth);
    }

    [Fact]
    public void Skill_ShowsItsDurationIconCoolsDownAndBlastsAtTheEnd()
    {
        LoadGameplay();
        StartRun();
        var skill = ScriptableObjectData.MainCharacterData.ListSkill[1];
        // Duration icon slot 0 shows the sprite of the skill button that was pressed.
        var icon = durations.listIconDuration[0].skillIcon;
        Press(1);
        Assert.True(Hero.anim.IsTriggerSet(HashAnim.skill1HashAnim));
        Assert.True(icon.gameObject.activeSelf);
        Assert.Same(skills[1].sprite, icon.sprite);
        EngineHost.Step();
        // The cooldown label shows the integer part of Cooldown. For example, 8.5 seconds would
        // show "8".
        Assert.Equal(((int)skill.Cooldown).ToString(), cooldownTexts[1].text);
        // When the duration ends, the icon is hidden and the reborn blast is enabled and playing
        // with isStrikeHit set. The blast is switched off again within 0.8 s.
        Seconds(skill.Duration + 0.1f);
        Assert.False(icon.gameObject.activeSelf);
        Assert.True(Hero.exploseRebornEffect.enabled);
        Assert.True(Hero.exploseRebornEffect.GetComponent<ParticleSystem>().isPlaying);
        Assert.True(StickmanController.isStrikeHit);
        Seconds(0.8f);
        Assert.False(Hero.exploseRebornEffect.enabled);
        // This press falls inside the cooldown, so no icon appears.
        Press(1);
        Assert.False(icon.gameObject.activeSelf);
        // Time so far is Duration + 0.9 s. Adding Cooldown − Duration brings the total to Cooldown
        // + 0.9, past the cooldown, so the label is empty, the fill is 0 and the press works.
        Seconds(skill.Cooldown - skill.Duration);
        Assert.Equal("", cooldownTexts[1].text);
        Assert.Equal(0f, cooldowns[1].fillAmount);
        Press(1);
        Assert.True(icon.gameObject.activeSelf);
    }

    [Fact]
    public void Skill_ASecondSkillRestartsTheDurationIcon()
    {
        LoadGameplay();
        StartRun();
        Press(1);
        Seconds(2);
        Press(2);
        // The second skill was pressed 2 s after the first. When the first skill's own duration
        // would have ended, slot 0 is still shown and no blast has fired.
        Seconds(ScriptableObjectData.MainCharacterData.ListSkill[1].Duration);
        Assert.True(durations.listIconDuration[0].skillIcon.gameObject.activeSelf);
        Assert.False(Hero.exploseRebornEffect.enabled);
    }

    [Fact]
    public void Skill_EndingAfterDeathDoesNotBlast()
    {
        LoadGameplay();
        StartRun();
        Press(1);
        Die();
        Seconds(ScriptableObjectData.MainCharacterData.ListSkill[1].Duration);
        // A skill whose duration runs out after death does not fire the blast.
        Assert.False(Hero.exploseRebornEffect.enabled);
    }

    [Fact]
    public void PowerUp_CarriedDoubleGoldActivatesAtStartAndIsSpent()
    {
        var bought = GameInit.Instance.GameDataManager.BoughtPowerUpData;
        // Owning one unit and marking it as carried makes the double-gold indicator appear on
        // load. The start of the run spends the unit and clears the carry mark.
        bought.ModifyPowerUpItem(EPowerUp.DUALGOLD, 1);
        bought.AddCarryPowerUp(EPowerUp.DUALGOLD);
        LoadGameplay();
        Assert.True(doubleGold.gameObject.activeSelf);
        StartRun();
        Assert.Equal(0, bought.GetPowerUpItemValue(EPowerUp.DUALGOLD));
        Assert.False(bought.IsCarryPowerUp(EPowerUp.DUALGOLD));
        Assert.True(durations.listIconDuration[3].skillIcon.gameObject.activeSelf);
        Pick(EGameplayItem.GOLD, 5);
        // Slot 3 of the duration icons shows double gold, so 5 gold counts as 10. After the
        // duration from ManualPowerUpData, the next 5 counts as 5.
        Assert.Equal(10, cacher.PlayerGoldManager.CollectedGold);
        Seconds(ScriptableObjectData.ManualPowerUpData.GetPowerUpValue(EPowerUp.DUALGOLD) + 0.1f);
        Assert.False(durations.listIconDuration[3].skillIcon.gameObject.activeSelf);
        Pick(EGameplayItem.GOLD, 5);
        Assert.Equal(15, cacher.PlayerGoldManager.CollectedGold);
        NoErrors();
    }

    [Fact]
    public void PowerUp_ASaveWithoutTheCarryListCarriesNothing()
    {
        // Clearing carryPowerUps and restarting stands for a save without that list. Loading must
        // then show no carried power-up and log no errors.
        Set(GameInit.Instance.GameDataManager.BoughtPowerUpData, "carryPowerUps", null);
        Restart();
        LoadGameplay();
        Assert.False(doubleGold.gameObject.activeSelf);
        NoErrors();
    }

    [Fact]
    public void PowerUp_SpendsOneUnitPerRunNotPerRevive()
    {
        var bought = GameInit.Instance.GameDataManager.BoughtPowerUpData;
        bought.ModifyPowerUpItem(EPowerUp.DUALGOLD, 3);
        bought.AddCarryPowerUp(EPowerUp.DUALGOLD);
        LoadGameplay();
        StartRun();
        Die();
        saveMe.UseSaveMe(false);
        SaveMeHidden();
        // The bonus factor is 1 while the save-me panel has just been closed.
        Assert.Equal(1f, cacher.PlayerGoldManager.RuntimeBonusFactor);
        RebornClip();
        Seconds(2.1f);
        Assert.Same(Hero.runState, Hero.CurrentState);
        // After the revive, 2 of the 3 units remain and double gold is still carried, so only the
        // run's start spent a unit.
        Assert.Equal(2, bought.GetPowerUpItemValue(EPowerUp.DUALGOLD));
        Assert.True(bought.IsCarryPowerUp(EPowerUp.DUALGOLD));
    }

    [Fact]
    public void BossFinish_SwipePartyExplodesTheBossAndTheHeroJumpsAway()
    {
        LoadGameplay();
        StartRun();
        var blade = new GameObject("Hero Blade");
        // A blade dealing 3 damage to the boss's health ends stage 1 and logs LogTimePassStage1.
        blade.AddComponent<SkillImpacter>().SetDamage(3);
        EngineHost.Contact(blade, boss.bossHealth.gameObject, true);
        Assert.Contains(AnalyticsManager.Events, e => e.Name == "LogTimePassStage1");
        EngineHost.Step(60);
        // Sixty frames later the hero is in the none state, standing still, with every lock shown.
        Assert.Same(Hero.noneState, Hero.CurrentState);
        Assert.True(locks.All(l => l.gameObject.activeSelf));
        float x = Hero.transform.position.x;
        EngineHost.Step(10);
        Assert.Equal(x, Hero.transform.position.x);
        // Ten swipe ends finish the party. The hero plays both jump attacks, the boss is hidden,
        // the hero leaves in jump2, the locks are hidden and the HUD is hidden.
        for (int i = 0; i < 10; i++)
            EasyTouch.RaiseSwipeEnd(new Gesture());
        Assert.True(Hero.anim.IsTriggerSet(HashAnim.jumpAtk1HashAnim) && Hero.anim.IsTriggerSet(HashAnim.jumpAtk2HashAnim));
        Assert.False(boss.gameObject.activeSelf);
        Assert.Same(Hero.jump2State, Hero.CurrentState);
        Assert.True(locks.All(l => !l.gameObject.activeSelf));
        Assert.Equal(HashAnim.hashHideCanvas, canvas.GetComponent<Animator>().LastPlayedState);
        NoErrors();
    }

    [Fact]
    public void Background_FollowsStageSwitchesAndPortalsInEveryRun()
    {
        var backs = GameInit.Instance.BackgroundManager;
        // Two runs in a row check that the background resets on each new run.
        for (int run = 0; run < 2; run++)
        {
            LoadGameplay();
            StartRun();
            var portal = new GameObject("Portal").AddComponent<GameStateInvoker>();
            Assert.Equal("Camera Back 1(Clone)", backs.currentActiveBack.name);
            Assert.Same(backs.transform, backs.currentActiveBack.transform.parent);
            for (int stage = 2; stage <= 7; stage++)
            {
                // Entering the portal and switching stage disable the current back's camera.
                // Coming out shows the back for the new stage, with stage 7 wrapping to back 1,
                // and only one back camera exists at a time.
                portal.InvokeGameState((int)GameState.COMEINPORTAL);
                portal.InvokeGameState((int)GameState.SWITCHSTAGE);
                EngineHost.Step();
                Assert.False(backs.currentActiveBack.GetComponent<Camera>().enabled);
                portal.InvokeGameState((int)GameState.COMEOUTPORTAL);
                Assert.Equal("Camera Back " + (stage == 7 ? 1 : stage) + "(Clone)", backs.currentActiveBack.name);
                Assert.True(backs.currentActiveBack.GetComponent<Camera>().enabled);
                Assert.Single(backs.GetComponentsInChildren<Camera>(true));
            }
            Assert.Equal(7, cacher.StageManager.CurrentStageData);
            // The finish-boss zoom reaches an orthographic size of 3 within 1.1 s.
            backs.ZoomInOnFinishBoss();
            Seconds(1.1f);
            Assert.Equal(3f, backs.currentActiveBack.GetComponent<Camera>().orthographicSize);
            portal.InvokeGameState((int)GameState.SWITCHSTAGE);
            // Loading Main after a stage switch puts back 1 in place with its camera disabled,
            // ready for the next run.
            SceneManager.LoadScene("Main");
            Assert.Equal("Camera Back 1(Clone)", backs.currentActiveBack.name);
            Assert.False(backs.currentActiveBack.GetComponent<Camera>().enabled);
        }
        NoErrors();
    }
}
