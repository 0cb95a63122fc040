using System;
using System.Collections.Generic;
using System.Linq;
using Inventory;
using SpinWheel.Model;
using SpinWheel.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Wheel = SpinWheel.UI.SpinWheel;

public class SpinWheelTests : MenuSceneTest
{
    Wheel wheel;
    SpinRewardShower shower;
    Text toast;

    static BinaryDataManager Data { get { return GameInit.Instance.GameDataManager; } }

    static Image Icon(Transform parent) { return Add<Image>("Icon", parent); }

    /// <summary>The spin screen as its scene holds it: 12 wheel slots and a 10-slot reward shower.</summary>
    void Build()
    {
        toast = Cover();
        Events();
        var root = Node("Spin Canvas", null, false);
        wheel = root.AddComponent<Wheel>();
        var spine = Node("Wheel", root.transform).transform;
        for (int i = 0; i < 12; i++)
        {
            var slot = Add<SpinSlot>("Slot " + i, spine);
            Set(slot, "rewardImage", Icon(slot.transform));
            Set(slot, "rewardValue", Label(slot.transform));
        }
        shower = Node("Reward Shower", root.transform, false).AddComponent<SpinRewardShower>();
        var slots = new List<UI.RewardSlotShower>();
        for (int i = 0; i < 10; i++)
        {
            var slot = Add<UI.RewardSlotShower>("Reward " + i, shower.transform);
            Set(slot, "rewardImage", Icon(slot.transform));
            Set(slot, "rewardValue", Label(slot.transform));
            slots.Add(slot);
        }
        Set(shower, "slotShowers", slots);
        Set(wheel, "spineRect", spine);
        Set(wheel, "rewardShower", shower);
        Set(wheel, "popupBuyChip", Node("Buy Chip Popup", root.transform, false));
        Set(wheel, "chipCost", Node("Free Chip Button", root.transform));
        Set(wheel, "refreshCost", Node("Refresh Cost", root.transform));
        Set(wheel, "chipUI", Node("Chip Bar"));
        foreach (var text in new[] { "textChipPrice", "txtTimeCounter", "txtRefresh" }) Set(wheel, text, Label(root.transform));
        // Linear curves, so a spin's timing depends only on its length.
        wheel.singleSpinCurve = wheel.multiSpinCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        root.SetActive(true);
        // Two steps let Start run and fill the slots.
        EngineHost.Step(2);
    }

    List<SpinRewardItem> Rewards { get { return Get<List<SpinRewardItem>>(wheel, "listRewards"); } }

    List<SelectedSpinReward> OnWheel { get { return Get<List<SelectedSpinReward>>(wheel, "selectedSpinRewards"); } }

    GameObject Counter { get { return Get<Text>(wheel, "txtTimeCounter").gameObject; } }

    static int[] WithRewards(int[] wallet, IEnumerable<SpinRewardItem> rewards)
    {
        foreach (var r in rewards) Grant(wallet, r.itemType, r.itemId, r.value);
        return wallet;
    }

    void SpinAndCheckGrant(Action spin, int chips, int count)
    {
        // Rewards are granted as soon as the spin starts, so the wallet is checked before any
        // step.
        var expected = Wallet();
        expected[7] -= chips;
        spin();
        Assert.Equal(count, Rewards.Count);
        Assert.Equal(WithRewards(expected, Rewards), Wallet());
        // After 360 steps the wheel has stopped, the shower lists the rewards, and back and input
        // are on again.
        EngineHost.Step(360);
        Assert.True(shower.gameObject.activeSelf);
        Assert.Equal(Rewards.Select(r => r.value.ToString()), shower.GetComponentsInChildren<Text>().Select(t => t.text));
        Assert.True(ApplicationHandler.IsAllowBack);
        Assert.True(GameEventSystem.Enable);
    }

    [Fact]
    public void WheelSpinsRefreshesGivesVideoChipAndRefusesUnpaidChips()
    {
        Launch();
        Build();
        Assert.Equal(8, wheel.GetComponentsInChildren<SpinSlot>().Count(s => !string.IsNullOrEmpty(Get<Text>(s, "rewardValue").text)));
        // A new player starts with 5 free refreshes.
        Assert.Equal("Refresh (5)", Get<Text>(wheel, "txtRefresh").text);

        // A multi spin costs 10 chips for 10 rewards.
        SpinAndCheckGrant(() => wheel.PressSpin(false), 10, 10);
        var chips = Data.PlayerInGameAsset.Chip;
        // The video gives 1 chip and starts the free chip counter.
        wheel.OnVideoSpinClicked();
        EngineHost.Step();
        Assert.Equal(chips + 1, Data.PlayerInGameAsset.Chip);
        Assert.Equal("You claimed 1 chip", toast.text);
        Assert.True(Counter.activeSelf);
        // The shower's spin button is a single spin for 1 chip.
        SpinAndCheckGrant(shower.OnSpinClicked, 1, 1);

        var before = OnWheel;
        wheel.OnRefreshSpinReward();
        Assert.Equal(4, Data.SpinDataManager.GetAvailableRefresh());
        Assert.Equal("Refresh (4)", Get<Text>(wheel, "txtRefresh").text);
        // A refresh replaces every reward on the wheel and saves the new list.
        Assert.Empty(OnWheel.Intersect(before));
        Assert.Equal(OnWheel, Data.SpinDataManager.GetSelectedSpinReward());

        chips = Data.PlayerInGameAsset.Chip;
        // The store purchase fails here; chips stay put and the buy popup stays open.
        wheel.OnBuyChipClicked();
        wheel.OnAcceptBuyChip();
        EngineHost.Step(2);
        Assert.Equal("Failed to purchase", toast.text);
        Assert.Equal(chips, Data.PlayerInGameAsset.Chip);
        Assert.True(Get<GameObject>(wheel, "popupBuyChip").activeSelf);
        NoErrors();
    }

    [Fact]
    public void SpinRewardFollowsRatesAndWheelStopsOnIt()
    {
        // Eight gem rewards valued 1 to 8; only value 6 has any rate.
        var saved = Enumerable.Range(1, 8).Select(i => new SelectedSpinReward
        {
            Rate = i == 6 ? 100 : 0,
            RewardItem = new SpinRewardItem { itemType = ItemType.ASSET, itemId = (int)AssetId.GEM_ID, value = i }
        }).ToList();
        Launch();
        Data.SpinDataManager.SaveSelectedSpinReward(saved);
        Build();
        SpinAndCheckGrant(() => wheel.PressSpin(true), 1, 1);
        Assert.Equal(6, Rewards.Single().value);
        var slot = wheel.GetComponentsInChildren<SpinSlot>().Single(s => Get<Text>(s, "rewardValue").text == "6");
        // Slot i stops at 345 + 30·i degrees, as 12 slots fill 360; slot 2 gives 405, i.e. 45. C#
        // % keeps the sign, hence the two-sided distance below.
        var stop = (Get<RectTransform>(wheel, "spineRect").localEulerAngles.z - 345 - 30 * slot.GetChildIndex()) % 360;
        Assert.InRange(Math.Min(Math.Abs(stop), 360 - Math.Abs(stop)), 0, 21);

        // With every rate at zero, each of the ten picks falls on the first entry, value 1.
        OnWheel.ForEach(r => r.Rate = 0);
        Data.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, 10);
        SpinAndCheckGrant(() => wheel.PressSpin(false), 10, 10);
        Assert.All(Rewards, r => Assert.Equal(1, r.value));
    }

    [Fact]
    public void SpinIsRefusedWithoutChipsOrWhileTurning()
    {
        Launch();
        Build();
        // From the 10 starting chips to 9, one short of a multi spin.
        Data.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, -1);
        wheel.PressSpin(false);
        Assert.Equal(9, Data.PlayerInGameAsset.Chip);
        Assert.Equal("Not enough chips", toast.text);
        Assert.True(ApplicationHandler.IsAllowBack);

        wheel.PressSpin(true);
        EngineHost.Step(3);
        var chips = Data.PlayerInGameAsset.Chip;
        // A press while the wheel turns is ignored and costs nothing.
        wheel.PressSpin(true);
        Assert.Equal(chips, Data.PlayerInGameAsset.Chip);
        EngineHost.Step(360);

        Data.PlayerInGameAsset.ModifyAsset(AssetId.CHIP_ID, -Data.PlayerInGameAsset.Chip);
        toast.text = "";
        wheel.PressSpin(true);
        Assert.Equal("Not enough chips", toast.text);
        Assert.Equal(0, Data.PlayerInGameAsset.Chip);
    }

    [Fact]
    public void FreeChipWaitsForItsDelayAndNeedsAVideo()
    {
        Launch();
        // The free chip delay is set to end 2.5 s from now.
        Data.GameStatistics.LastTimeSpinReward = DateTime.Now.AddSeconds(2.5 - ScriptableObjectData.SpineRewardData.DelayForFreeChip);
        Build();
        Assert.False(Get<GameObject>(wheel, "chipCost").activeSelf);
        Assert.True(Counter.activeSelf);
        Assert.Equal("00:01", Counter.GetComponent<Text>().text);
        EngineHost.Step(110);
        Assert.False(Counter.activeSelf);

        Services.AdsManager.VideoAvailable = false;
        wheel.OnVideoSpinClicked();
        EngineHost.Step();
        Assert.Equal("Video is not available. Please try again later!", toast.text);
        // Without a video no chip is given; the wallet keeps its 10.
        Assert.Equal(10, Data.PlayerInGameAsset.Chip);
    }

    [Fact]
    public void RefreshesComeBackHourlyThenCostGems()
    {
        Launch();
        // All 5 refreshes are used, and 2.5 hours ago gives back 2.
        Data.SpinDataManager.ModifyAvailableRefesh(-5);
        Data.GameStatistics.LastTimeEnterSpin = DateTime.Now.AddHours(-2.5);
        Build();
        Assert.Equal("Refresh (2)", Get<Text>(wheel, "txtRefresh").text);
        wheel.OnRefreshSpinReward();
        wheel.OnRefreshSpinReward();
        Assert.False(Get<Text>(wheel, "txtRefresh").gameObject.activeSelf);
        Assert.True(Get<GameObject>(wheel, "refreshCost").activeSelf);

        // With no free refresh left, one costs 50 gems: 60 to 10.
        Data.PlayerInGameAsset.Gem = 60;
        var before = OnWheel;
        wheel.OnRefreshSpinReward();
        Assert.Equal(10, Data.PlayerInGameAsset.Gem);
        Assert.Equal(0, Data.SpinDataManager.GetAvailableRefresh());
        Assert.NotSame(before, OnWheel);

        before = OnWheel;
        // 10 gems are too few, so the wheel keeps its list.
        wheel.OnRefreshSpinReward();
        Assert.Equal(10, Data.PlayerInGameAsset.Gem);
        Assert.Same(before, OnWheel);
    }
}
