using System;
using System.Collections.Generic;
using System.Linq;
using Common.Utilities;
using Inventory;
using Publish.Common;
using Publish.Common.Popups;
using TowerFortune;
using TowerFortune.Models;
using TowerFortune.Ui;
using UI.Common.Popups;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TowerFortuneTests : MenuSceneTest
{
    TFCanvas tower;
    MenuCanvas main;
    readonly List<TFCardUi> cards = new List<TFCardUi>();

    static TFManager Manager { get { return Singleton<TFManager>.Instance; } }

    static PlayerInGameAsset Assets { get { return GameInit.Instance.GameDataManager.PlayerInGameAsset; } }

    TFLosePanel LosePanel { get { return Get<TFLosePanel>(tower, "losePanel"); } }

    /// <summary>The menu scene: main canvas, the Tower Fortune screen with four cards, the menu switcher.</summary>
    void Build()
    {
        Launch();
        Events();
        MainCanvas();
        var menu = new GameObject("Menu").AddComponent<CanvasController>();
        main = Node("Main Canvas Menu").AddComponent<MenuCanvas>();
        main.thisCanvas = EMenuCanvas.MainCanvas;
        var root = Node("Tower Fortune", null, false);
        tower = root.AddComponent<TFCanvas>();
        tower.thisCanvas = EMenuCanvas.TowerFortune;
        Set(tower, "floorText", Label(root.transform));
        Set(tower, "rewardListContainer", Add<UIControlder.UpdateScrollSize>("Rewards", root.transform).transform);
        Set(tower, "rewardUiPrefab", Resources.Load<GameObject>("Prefabs/Popups/ItemView"));
        var faces = new[] { "Chip", "Gold", "Gem" }.Select(n => Resources.Load<Sprite>("Icons/" + n)).ToArray();
        for (int i = 0; i < 4; i++)
        {
            var card = Node("Card " + i, root.transform);
            card.AddComponent<Button>();
            var ui = card.AddComponent<TFCardUi>();
            Set(ui, "rewardVisual", View(card.transform));
            Set(ui, "cardVisual", Add<Image>("Face", card.transform));
            Set(ui, "stateSprites", faces);
            Set(ui, "animator", card.AddComponent<Animator>());
            cards.Add(ui);
        }
        Set(tower, "cardList", cards);
        var lose = Node("Lose Panel", root.transform, false).AddComponent<TFLosePanel>();
        Set(lose, "gemValue", Label(lose.transform));
        Set(lose, "cardTransform", Node("Card", lose.transform).transform);
        Set(lose, "btnClose", Add<Button>("Give Up", lose.transform));
        Set(lose, "btnConfirm", Add<Button>("Play On", lose.transform));
        Set(tower, "losePanel", lose);
        Set(tower, "CanGatTransform", Node("Can Gat", root.transform).transform);
        Set(tower, "winParticle", Add<ParticleSystem>("Win Particle", root.transform));
        menu.listCanvas = new List<MenuCanvas> { main, tower };
    }

    static TFFirstPopup OpenFirstPopup()
    {
        MessageBroker.Default.Publish(new ShowTowerFortuneFirstPopup());
        return Popup<TFFirstPopup>("TFFirstPopup");
    }

    /// <summary>The deal runs 0.6 s of can shake and 0.2 s of card moves, then input is back on.</summary>
    void Deal(int cardsShown = 4)
    {
        // 45 steps cover the 0.8 s deal.
        EngineHost.Step(45);
        Assert.True(GameEventSystem.Enable);
        var shown = cards.Where(c => c.gameObject.activeSelf).ToList();
        Assert.Equal(cardsShown, shown.Count);
        // A full deal of four has exactly one losing card; after a loss the three left are all
        // winners.
        Assert.Equal(cardsShown == 4 ? 1 : 0, shown.Count(c => c.reward == null));
    }

    TFCardUi Pick(bool win)
    {
        // The first card shown that wins or loses as asked; 10 steps let it flip.
        var card = cards.First(c => c.gameObject.activeSelf && (c.reward != null) == win);
        card.GetComponent<Button>().onClick.Invoke();
        EngineHost.Step(10);
        return card;
    }

    static void Confirm(bool yes)
    {
        var popup = Popup<BasePopup>("ConfirmPopup");
        (yes ? popup.BtnConfirm : popup.BtnClose).onClick.Invoke();
    }

    static string Shown(Component view) { return Get<Text>(view, "value").text; }

    [Fact]
    public void TowerIsClimbedFromFirstPopupToClaimedRewards()
    {
        Build();
        var first = OpenFirstPopup();
        // The first play is free, so no cost is shown.
        Assert.False(Get<ItemVisualUi>(first, "resourceToPlay").gameObject.activeSelf);
        first.BtnConfirm.onClick.Invoke();
        Assert.True(tower.isShowing);
        Assert.False(main.gameObject.activeSelf);
        var expected = Wallet();
        for (int floor = 1; floor < 5; floor++)
        {
            Deal();
            Assert.Equal(floor.ToString(), Get<Text>(tower, "floorText").text);
            Assert.Equal(Manager.CurrentReward().Select(i => i.value.ToString()), ShownViews(Get<RectTransform>(tower, "rewardListContainer")).Select(Shown));
            if (floor == 2)
            {
                var kept = Manager.CurrentReward().Count;
                // The lost card is removed, the lose panel asks 20 gems, and the floor's rewards
                // are kept.
                Assert.False(Pick(false).gameObject.activeSelf);
                Assert.True(LosePanel.gameObject.activeSelf);
                Assert.Equal("20", Get<Text>(LosePanel, "gemValue").text);
                Assert.Equal(kept, Manager.CurrentReward().Count);
                LosePanel.BtnConfirm.onClick.Invoke();
                Confirm(true);
                expected[(int)AssetId.GEM_ID] -= 20;
                Assert.False(LosePanel.gameObject.activeSelf);
                // Paying on deals the three cards left.
                Deal(3);
            }
            var reward = cards.First(c => c.gameObject.activeSelf && c.reward != null).reward;
            Grant(expected, reward.itemType, reward.GetId(), reward.value);
            var picked = Pick(true);
            Assert.Equal(reward.value.ToString(), Shown(Get<ItemVisualUi>(picked, "rewardVisual")));
            Assert.True(Get<ParticleSystem>(tower, "winParticle").isPlaying);
            EngineHost.Step(45);
        }
        // Floors 1 to 4 were dealt: past the unused floor 0, every list of the data is reached.
        Assert.Equal(5, Manager.GetDatabase().FloorRewardList.Count);
        var collected = Manager.CurrentReward();
        var message = Popup<BasePopup>("MessagePopup");
        // Winning floor 4 ends the climb with the claim message.
        Assert.Equal("Congratulation!\n Claim Your Reward", message.GetComponentInChildren<Text>().text);
        message.BtnConfirm.onClick.Invoke();
        // Claiming adds every picked reward to the wallet and resets to floor 0.
        Assert.Equal(expected, Wallet());
        Assert.Empty(Manager.CurrentReward());
        Assert.Equal(0, Manager.CurrentFloor());
        EngineHost.Step(2);
        var claimed = Popup<ShowRewardPopup>("RewardPopup");
        Assert.Equal(collected.Select(i => i.value.ToString()), ShownViews(claimed.transform).Select(Shown));
        claimed.BtnConfirm.onClick.Invoke();
        Assert.True(main.gameObject.activeSelf);
        Assert.False(tower.isShowing);
        NoErrors();
    }

    [Fact]
    public void PicksMergeAndALostPickPlaysOnByVideoNotWithoutGemsOrIsGivenUp()
    {
        Build();
        OpenFirstPopup().BtnConfirm.onClick.Invoke();
        var floors = Manager.GetDatabase().FloorRewardList;
        Deal();
        // The same item on floors 1 and 2 must merge into one entry.
        cards.First(c => c.reward != null).reward = floors[1].RewardList[0];
        Pick(true);
        EngineHost.Step(45);
        Deal();
        Pick(false);
        Assets.Gem = 10;
        // 10 gems are less than the 20 asked, so the panel stays.
        LosePanel.BtnConfirm.onClick.Invoke();
        Confirm(true);
        Assert.True(LosePanel.gameObject.activeSelf);

        LosePanel.ShowAds();
        EngineHost.Step();
        Assert.False(LosePanel.gameObject.activeSelf);
        // The video plays on for free under the "TowerFortune" placement.
        Assert.Equal("TowerFortune", Services.AdsManager.Placements.Single());
        Assert.Equal(10, Assets.Gem);
        Deal(3);
        cards.First(c => c.gameObject.activeSelf).reward = floors[2].RewardList[0];
        Pick(true);
        // 100 + 200 merged into 300, while the floor 1 data entry keeps its 100.
        Assert.Equal(300, Manager.CurrentReward().Single().value);
        Assert.Equal(100, floors[1].RewardList[0].value);
        EngineHost.Step(45);
        Deal();
        Assert.Equal("3", Get<Text>(tower, "floorText").text);

        Pick(false);
        var wallet = Wallet();
        LosePanel.BtnClose.onClick.Invoke();
        // Declining the confirm keeps the lose panel.
        Confirm(false);
        Assert.True(LosePanel.gameObject.activeSelf);
        LosePanel.BtnClose.onClick.Invoke();
        Confirm(true);
        Assert.False(LosePanel.gameObject.activeSelf);
        Assert.Empty(Manager.CurrentReward());
        Assert.Equal(0, Manager.CurrentFloor());
        Assert.True(main.gameObject.activeSelf);
        Assert.False(tower.isShowing);
        // Giving up drops the collected rewards without touching the wallet.
        Assert.Equal(wallet, Wallet());
    }

    [Fact]
    public void ReplayCostsTheResetResourceUntilTheWindowEnds()
    {
        // A saved lost climb, one play made, with its reset window an hour away.
        var lost = new TFUserData { currentFloor = 3, playCount = 1, nextTimeReset = DateTime.Now.AddHours(1).Ticks, IsLose = true };
        lost.currentItems.Add(new Item { itemType = ItemType.ASSET, id = AssetId.GOLD_ID, value = 100 });
        SaveLoadDataFileHeler.SaveDataToFile(lost, "/TF.dat");
        Build();
        // Loading a lost save clears its rewards and floor.
        Assert.Empty(Manager.CurrentReward());
        Assert.Equal(0, Manager.CurrentFloor());

        Assets.Gem = 20;
        var first = OpenFirstPopup();
        var cost = Get<ItemVisualUi>(first, "resourceToPlay");
        Assert.True(cost.gameObject.activeSelf);
        // The replay costs 30 gems; 20 are refused and no play is counted.
        Assert.Equal("30", Shown(cost));
        first.BtnConfirm.onClick.Invoke();
        Assert.Equal("Not enough resource value", Popup<BasePopup>("MessagePopup").GetComponentInChildren<Text>().text);
        Assert.False(tower.isShowing);
        Assert.Equal(1, Manager.PlayCount());

        EngineHost.Step(15);
        Assets.Gem = 40;
        OpenFirstPopup().BtnConfirm.onClick.Invoke();
        // 40 gems pay the 30 and count a second play.
        Assert.Equal(10, Assets.Gem);
        Assert.Equal(2, Manager.PlayCount());
        Assert.True(tower.isShowing);
        Deal();
        tower.OnBack();

        // Once the reset window has passed, the play count goes back to 1 and the next play is
        // free.
        Get<TFUserData>(Manager, "userData").nextTimeReset = DateTime.Now.Ticks - 1;
        OpenFirstPopup().BtnClose.onClick.Invoke();
        EngineHost.Step(15);
        first = OpenFirstPopup();
        Assert.False(cost.gameObject.activeSelf);
        first.BtnConfirm.onClick.Invoke();
        Assert.Equal(10, Assets.Gem);
        Assert.Equal(1, Manager.PlayCount());
        Assert.True(tower.isShowing);
    }
}
