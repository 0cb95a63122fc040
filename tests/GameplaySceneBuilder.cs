/*
 * A base for gameplay tests that builds the gameplay scene's objects in code after GameInit has
 * booted: a manager with state, stage and power-up components, a camera, a canvas with four skill
 * slots, duration icons and the save-me, pause and lose screens, a boss, a tagged ground and a
 * toast cover. Root objects are made inactive and wired through public fields, or through Set for
 * private ones, and are only activated together at the end so their start-up sees finished
 * references. Helpers then act out engine events on the spawned hero, such as landing, hits,
 * pickups and animation events, with time counted in 0.02 s steps.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Gameplay;
using Gameplay.Character;
using Gameplay.Combat;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds in code what the gameplay scene holds and loads it as Unity would after the menu booted
/// GameInit: every object wakes at load, the hero is spawned by GameStateManager.
/// </summary>
public abstract class GameplayTest : LaunchedGameTest
{
    /// <summary>
    /// Top-level objects kept inactive until the end of LoadGameplay.
    /// </summary>
    readonly List<GameObject> roots = new List<GameObject>();

    /// <summary>
    /// Filled by LoadGameplay; Hero and Movement read the spawned hero through the cacher.
    /// </summary>
    protected ComponentCacher cacher;
    protected GameStateManager gameState;
    protected Gameplay.CanvasController canvas;
    protected CanvasSaveMe saveMe;
    protected CanvasPause pause;
    protected CanvasLose lose;
    protected DurationSkillManager durations;
    protected ActivePowerUpDoubleGold doubleGold;
    protected BossController boss;
    protected GameObject ground;
    protected Button jumpButton;
    protected Text toast;
    /// <summary>
    /// Per skill slot, index 0 to 3: the slot image, its cooldown overlay, its lock image and its
    /// cooldown text, handed to the cacher in this order.
    /// </summary>
    protected readonly List<Image> skills = new List<Image>(), cooldowns = new List<Image>(), locks = new List<Image>();
    protected readonly List<Text> cooldownTexts = new List<Text>();

    protected GameplayTest()
    {
        // As in a fresh process, the game's static events hold no handler of an earlier test's objects.
        foreach (var e in new[] { typeof(GameStateManager).GetField("gameStateChanged", BindingFlags.Static | BindingFlags.NonPublic),
            typeof(GameStateManager).GetField("speedyChanged", BindingFlags.Static | BindingFlags.NonPublic),
            typeof(Gameplay.CanvasController).GetField("invokeGameplayCanvasEvent", BindingFlags.Static | BindingFlags.NonPublic),
            typeof(GameplayItem).GetField("gotItem", BindingFlags.Static | BindingFlags.NonPublic) })
            e.SetValue(null, null);
        // The spawn callback and two static flags start from fixed values so no earlier test's
        // setting carries over.
        GameStateManager.onPlayerSpawned = p => { };
        ApplicationHandler.IsAllowBack = true;
        StickmanController.BladeNumber = 1;
    }

    protected StickmanController Hero { get { return cacher.StickmanController; } }
    protected PlayerMovement Movement { get { return cacher.PlayerMovement; } }

    GameObject Obj(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Roots start inactive so their components do not wake before the test fills their fields;
        // a child keeps its local transform and takes the active flag given.
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add(go);
        }
        else
        {
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
        }
        return go;
    }

    Text Label(Component screen, string name) { return Obj(name, screen.gameObject).AddComponent<Text>(); }

    T Screen<T>(GameObject ui, EGameplayCanvas kind) where T : GameplayCanvas
    {
        // Each screen starts inactive with an Animator, is tagged with its canvas kind and is
        // added to the controller's list.
        var go = Obj(typeof(T).Name, ui, false);
        go.AddComponent<Animator>();
        var screen = go.AddComponent<T>();
        screen.thisCanvas = kind;
        canvas.listCanvas.Add(screen);
        return screen;
    }

    /// <summary>
    /// Boots the game in the menu, loads the gameplay scene and lets it run until the hero is spawned
    /// and its power-ups are ready (0.6 s); the hero is still in the air.
    /// </summary>
    protected void LoadGameplay()
    {
        // Makes sure the game has booted, as the menu would have before this scene.
        GameInit boot = GameInit.Instance;
        // Cleared so a test can load the scene twice without old slots piling up.
        roots.Clear();
        foreach (System.Collections.IList list in new System.Collections.IList[] { skills, cooldowns, locks, cooldownTexts })
            list.Clear();
        // Only what the gameplay scene logs counts: the boot's own complaints belong to the boot's tests.
        errors.GetStringBuilder().Clear();
        SceneManager.LoadScene("Gameplay");

        var manager = Obj("Gameplay Manager");
        cacher = manager.AddComponent<ComponentCacher>();
        gameState = manager.AddComponent<GameStateManager>();
        gameState.enabled = false;
        gameState.swipeAttack = manager.AddComponent<SwipeAttack>();
        var stage = manager.AddComponent<StageManager>();
        var powerUps = manager.AddComponent<PowerUpManager>();

        var camera = Obj("Main Camera");
        // The MainCamera tag lets Camera.main find it; the camera starts 3 units right and 10
        // back.
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(3, 0, -10);
        camera.AddComponent<Camera>();
        var camFollow = camera.AddComponent<CamFollow>();

        var ui = Obj("Gameplay Canvas");
        ui.AddComponent<Animator>();
        canvas = ui.AddComponent<Gameplay.CanvasController>();
        jumpButton = Obj("Jump", Obj("Control Button", ui)).AddComponent<Button>();
        // Four skill slots, each with a Button and child images and text.
        for (int i = 0; i < 4; i++)
        {
            var slot = Obj("Skill " + i, ui);
            skills.Add(slot.AddComponent<Image>());
            slot.AddComponent<Button>();
            cooldowns.Add(Obj("Cooldown", slot).AddComponent<Image>());
            locks.Add(Obj("Lock", slot).AddComponent<Image>());
            cooldownTexts.Add(Obj("Time", slot).AddComponent<Text>());
        }
        var icons = Obj("Duration Icons", ui);
        durations = icons.AddComponent<DurationSkillManager>();
        // One inactive icon with a cover image for each timed effect: the hero's skill, magnet,
        // double score and double gold.
        foreach (var item in new[] { EGameplayItem.CHARACTERSKILL, EGameplayItem.MAGNET, EGameplayItem.DUALSCORE, EGameplayItem.DUALGOLD })
        {
            var icon = Obj("Icon " + item, icons, false);
            durations.listIconDuration.Add(new IconDurationShow { skillIcon = icon.AddComponent<Image>(), durationCover = Obj("Cover", icon).AddComponent<Image>(), eGameplayItem = item });
        }

        saveMe = Screen<CanvasSaveMe>(ui, EGameplayCanvas.SAVEME);
        saveMe.textCountDown = Label(saveMe, "Count Down");
        saveMe.textGold = Label(saveMe, "Gold");
        saveMe.textDistanceRun = Label(saveMe, "Distance");
        saveMe.textRebornCost = Label(saveMe, "Cost");
        // Private fields of the save-me screen are set by reflection.
        Set(saveMe, "imgVideoSaveMe", Obj("Video", saveMe.gameObject).AddComponent<Image>());
        Set(saveMe, "blockVideoSaveMe", Obj("Block Video", saveMe.gameObject));
        pause = Screen<CanvasPause>(ui, EGameplayCanvas.PAUSE);
        // The pause screen shows while time is frozen, where only a zero delay comes due.
        pause.delayShow = 0;
        Obj("Current Distance", Obj("Panel", pause.gameObject)).AddComponent<Text>();
        lose = Screen<CanvasLose>(ui, EGameplayCanvas.LOSE);
        lose.rectBlackLine = Obj("Black Line", lose.gameObject).AddComponent<RectTransform>();
        lose.imageHero = Obj("Hero", lose.gameObject).AddComponent<Image>();
        lose.textTotalPoint = Label(lose, "Total Point");
        lose.textPointBonus = Label(lose, "Point Bonus");
        lose.textGold = Label(lose, "Gold");
        lose.textDistance = Label(lose, "Distance");
        lose.textBaseScore = Label(lose, "Base Score");
        lose.textTotalScore = Label(lose, "Total Score");
        var source = Obj("Bonus Source", lose.gameObject);
        lose.listSourceScoreBonusUI.Add(new CanvasLose.SSourceScoreBonusUI { slot = source, textSource = Label(lose, "Source"), scoreBonus = Label(lose, "Source Bonus") });
        lose.btnVideoReward = Obj("Video Reward", lose.gameObject);
        lose.iconHighScore = Obj("High Score", lose.gameObject, false);

        // Double gold sits inactive under the manager, in the power-up manager's private list, and
        // shows its time on the duration icons.
        doubleGold = Obj("Double Gold", manager, false).AddComponent<ActivePowerUpDoubleGold>();
        doubleGold.ePowerUp = EPowerUp.DUALGOLD;
        Set(doubleGold, "durationSkillManager", durations);
        Get<List<ActivePowerUp>>(powerUps, "listActivePowerUp").Add(doubleGold);

        boss = Obj("Boss").AddComponent<BossController>();
        var body = Obj("Body", boss.gameObject);
        // The boss body is a trigger, and its health starts at 3.
        body.AddComponent<CircleCollider2D>().isTrigger = true;
        boss.bossHealth = body.AddComponent<BossHealth>();
        Set(boss.bossHealth, "originHealth", 3);
        gameState.listBossController.Add(boss);

        ground = Obj("Ground");
        ground.tag = "Ground";
        // The ground is a solid, non-trigger collider; landing on it is what StartRun acts out.
        ground.AddComponent<CircleCollider2D>();

        var cover = Obj("Screen Cover").AddComponent<ScreenCover>();
        Set(cover, "toastPanel", Obj("Toast", cover.gameObject));
        Set(cover, "toastText", toast = Label(cover, "Toast Text"));

        // The cacher's private references are filled by hand.
        Set(cacher, "gameStateManager", gameState);
        Set(cacher, "stageManager", stage);
        Set(cacher, "canvasController", canvas);
        Set(cacher, "canvasLose", lose);
        Set(cacher, "durationSkillManager", durations);
        Set(cacher, "camFollow", camFollow);
        Set(cacher, "listImgSkill", skills);
        Set(cacher, "listImgCDSkill", cooldowns);
        Set(cacher, "listImgLockSkill", locks);
        Set(cacher, "listTxtCDSkill", cooldownTexts);

        // Activating all roots at once wakes every component with its references in place.
        foreach (var root in roots)
            root.SetActive(true);
        // 30 steps of 0.02 s give the 0.6 s the hero needs to spawn and ready its power-ups.
        EngineHost.Step(30);
    }

    /// <summary>The hero's appear animation ends and it touches the ground: the run starts.</summary>
    protected void StartRun()
    {
        // The appear animation's end event comes first, then a solid contact with the ground and
        // two steps to start the run.
        Hero.SetStateOnEnable();
        EngineHost.Contact(Hero.gameObject, ground, false);
        EngineHost.Step(2);
    }

    /// <summary>An enemy's weapon hits the hero.</summary>
    protected void HitHero(int damage)
    {
        var weapon = new GameObject("Enemy Weapon");
        weapon.AddComponent<CircleCollider2D>().isTrigger = true;
        // A trigger whose SkillImpacter carries the damage; the contact is reported with the
        // weapon first.
        weapon.AddComponent<SkillImpacter>().SetDamage(damage);
        EngineHost.Contact(weapon, Hero.gameObject, true);
    }

    /// <summary>Kills the hero on the ground and waits for the save-me offer to show.</summary>
    protected void Die()
    {
        // 100 damage, then 20 steps, 0.4 s, for the save-me offer to show.
        HitHero(100);
        EngineHost.Step(20);
    }

    /// <summary>The hero runs into a pickup.</summary>
    protected GameObject Pick(EGameplayItem item, float value)
    {
        var pickup = new GameObject("Item");
        pickup.AddComponent<CircleCollider2D>().isTrigger = true;
        // The pickup is a trigger whose item kind and bonus are set before the hero touches it; it
        // is returned so tests can check it afterwards.
        var gameplayItem = pickup.AddComponent<GameplayItem>();
        gameplayItem.gameplayItem = item;
        gameplayItem.bonusValue = value;
        EngineHost.Contact(Hero.gameObject, pickup, true);
        return pickup;
    }

    /// <summary>The save-me canvas's hide clip ends: its event runs and the clip leaves it inactive.</summary>
    protected void SaveMeHidden()
    {
        // The event runs first and the object goes inactive after it, as when the hide clip ends.
        saveMe.OnFinishHidingCanvas();
        saveMe.gameObject.SetActive(false);
    }

    /// <summary>The reborn clip's events: the blast, then the run goes on.</summary>
    protected void RebornClip()
    {
        // The blast comes first and the run resumes after it, as the clip fires them.
        Hero.ExploseOnReborn();
        Hero.MoveOnReborn();
    }

    protected static PlayerInGameAsset Wallet { get { return GameInit.Instance.GameDataManager.PlayerInGameAsset; } }

    /// <summary>
    /// On failure the message is the logged error text.
    /// </summary>
    protected void NoErrors() { Xunit.Assert.True(errors.ToString() == "", errors.ToString()); }

    /// <summary>
    /// Rounds to whole 0.02 s steps: 1 s is 50 steps, and 0.01 s rounds to even and gives 0 steps.
    /// </summary>
    protected static void Seconds(float seconds) { EngineHost.Step((int)Math.Round(seconds / 0.02f)); }
}
