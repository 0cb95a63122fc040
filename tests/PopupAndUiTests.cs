/*
 * Builds menu-scene objects directly in code and checks the UI services built on them. These cover
 * popups raised through UniRx's MessageBroker and placed under the main canvas, the screen cover's
 * toast and show-up animations, the loading and process covers, the object pool, and scene
 * switching from the spin controller. MenuSceneTest holds the construction helpers: objects are
 * created inactive where a component's fields must be filled before Awake and OnEnable run, and
 * only then activated. Wallet and Grant give a flat array of balances, so a test can build the
 * expected holdings and compare them with the real ones in one assertion.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Pooling;
using Inventory;
using Publish.Common;
using Publish.Common.Popups;
using UI.Common.Popups;
using UI.ScreenCover;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Builds menu-scene objects in code as a loaded scene holds them: fields set while the object is
/// inactive, then activated so Awake and OnEnable see them. The game is launched with Launch().
/// </summary>
public abstract class MenuSceneTest : LaunchedGameTest
{
    /// <summary>
    /// The collected error log must be empty, so any error logged during a test fails it.
    /// </summary>
    protected void NoErrors() { Assert.Equal("", errors.ToString()); }

    /// <summary>
    /// The active flag is set before any component is added. On an inactive object, Awake of
    /// components added later is deferred until activation, which lets callers fill fields first.
    /// SetParent with false keeps the local position and scale instead of the world ones.
    /// </summary>
    protected static GameObject Node(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        go.SetActive(active);
        go.AddComponent<RectTransform>();
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    protected static T Add<T>(string name, Transform parent) where T : Component { return Node(name, parent).AddComponent<T>(); }

    protected static Text Label(Transform parent) { return Add<Text>("Text", parent); }

    /// <summary>
    /// The canvas node is active, so GameMainCanvas initialises at once. Popup tests later compare
    /// popup parents against the transform returned here.
    /// </summary>
    protected static RectTransform MainCanvas()
    {
        var go = Node("Main Canvas");
        go.AddComponent<GameMainCanvas>();
        return (RectTransform)go.transform;
    }

    /// <summary>
    /// Gives the scene the Unity EventSystem together with the game's own GameEventSystem
    /// component.
    /// </summary>
    protected static void Events()
    {
        var go = new GameObject("EventSystem");
        go.AddComponent<EventSystem>();
        go.AddComponent<GameEventSystem>();
    }

    /// <summary>The scene's ScreenCover; returns its toast text.</summary>
    protected static Text Cover()
    {
        // The cover starts inactive so that toastPanel and toastText are filled before ScreenCover
        // wakes. The toast node itself is created active, yet the first toast test shows it
        // inactive after the cover is activated.
        var go = Node("Screen Cover", null, false);
        var cover = go.AddComponent<ScreenCover>();
        var toast = Node("Toast", go.transform);
        var text = Label(toast.transform);
        Set(cover, "toastPanel", toast);
        Set(cover, "toastText", text);
        go.SetActive(true);
        return text;
    }

    /// <summary>
    /// Popups are looked up by the name Unity gives an instantiated copy, which is the prefab name
    /// plus "(Clone)".
    /// </summary>
    protected static T Popup<T>(string name) where T : Component { return GameMainCanvas.Instance.Find(name + "(Clone)").GetComponent<T>(); }

    protected static ItemVisualUi View(Transform parent)
    {
        return Object.Instantiate(Resources.Load<GameObject>("Prefabs/Popups/ItemView"), parent).GetComponent<ItemVisualUi>();
    }

    protected static List<ItemVisualUi> ShownViews(Transform container)
    {
        // Passing true includes inactive children, and the activeSelf filter then drops the spare
        // views a popup has hidden. The result therefore lists only the views currently shown, in
        // hierarchy order.
        return container.GetComponentsInChildren<ItemVisualUi>(true).Where(v => v.gameObject.activeSelf).ToList();
    }

    /// <summary>Every asset (AssetId order) then every power-up (EPowerUp order) the player holds.</summary>
    protected static int[] Wallet()
    {
        // Returns 12 entries: the nine assets at indexes 0 to 8, then the DUALGOLD, DUALSCORE and
        // MAGNET counts at indexes 9 to 11.
        var data = GameInit.Instance.GameDataManager;
        var a = data.PlayerInGameAsset;
        var p = data.BoughtPowerUpData;
        return new[] { a.Gold, a.Stamina, a.DogBoneMaterial, a.FireTailMaterial, a.HeadstoneMaterial, a.HotdogMaterial, a.IceStoneMaterial, a.Chip, a.Gem,
            p.GetPowerUpItemValue(EPowerUp.DUALGOLD), p.GetPowerUpItemValue(EPowerUp.DUALSCORE), p.GetPowerUpItemValue(EPowerUp.MAGNET) };
    }

    /// <summary>
    /// Power-ups are offset past the nine assets. For example, a power-up with id 2 adds to index
    /// 11, the MAGNET slot, while an asset with id 2 adds to index 2.
    /// </summary>
    protected static void Grant(int[] wallet, ItemType type, int id, int value) { wallet[type == ItemType.POWERUP ? 9 + id : id] += value; }
}

public class PopupAndUiTests : MenuSceneTest
{
    /// <summary>
    /// Builds an asset reward worth the given number of gems.
    /// </summary>
    static Item Gem(int value) { return new Item { itemType = ItemType.ASSET, id = AssetId.GEM_ID, value = value }; }

    [Fact]
    public void PopupManagerShowsMessageConfirmRewardAndRankPopups()
    {
        var canvas = MainCanvas();
        Launch();
        var done = new List<string>();

        // Each popup type is published as an event. The callbacks append to done, so the final
        // list shows which actions ran and in what order.
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("Saved", () => done.Add("ok")));
        var message = Popup<BasePopup>("MessagePopup");
        // Fifteen frames are enough for the message popup's show-up to reach full scale 1 under
        // the main canvas.
        EngineHost.Step(15);
        Assert.Same(canvas, message.transform.parent);
        Assert.Equal(1f, message.transform.localScale.x);
        Assert.Equal("Saved", message.GetComponentInChildren<Text>().text);
        message.BtnConfirm.onClick.Invoke();
        EngineHost.Step(15);
        Assert.False(message.gameObject.activeSelf);

        MessageBroker.Default.Publish(new ShowConfirmPopupEvent("Sure?", () => done.Add("yes"), () => done.Add("no")));
        // The close button runs only the confirm popup's second action, adding "no".
        Popup<BasePopup>("ConfirmPopup").BtnClose.onClick.Invoke();

        var items = new List<Item> { Gem(5), new Item { itemType = ItemType.POWERUP, powerUp = EPowerUp.MAGNET, value = 2 } };
        MessageBroker.Default.Publish(new ShowRewardPopupEvent("Won", items, () => done.Add("claim")));
        MessageBroker.Default.Publish(new ShowRankRewardPopupEvent("Rank 1", new List<Item> { Gem(7) }));
        // Two frames let both reward popups fill their item views before they are read.
        EngineHost.Step(2);
        var reward = Popup<ShowRewardPopup>("RewardPopup");
        var views = ShownViews(reward.transform);
        // Views appear in item order, each showing the icon sprite's name and the item value. The
        // power-up's icon is named Magnet.
        Assert.Equal(new[] { "Gem", "Magnet" }, views.Select(v => Get<Image>(v, "icon").sprite.name));
        Assert.Equal(new[] { "5", "2" }, views.Select(v => Get<Text>(v, "value").text));
        // The rank reward popup is a separate clone with its own view, showing 7.
        Assert.Equal("7", Get<Text>(ShownViews(Popup<ShowRewardPopup>("RankRewardPopup").transform).Single(), "value").text);
        reward.BtnConfirm.onClick.Invoke();
        // Each popup ran exactly one callback. The rank reward popup was given none.
        Assert.Equal(new[] { "ok", "no", "claim" }, done);
        NoErrors();
    }

    [Fact]
    public void ReusedPopupsDropOldActionsAndHideSpareViews()
    {
        MainCanvas();
        Launch();
        var done = new List<string>();
        // The confirm popup gets a null yes-action and a cancel action, and the message popup is
        // then published twice.
        MessageBroker.Default.Publish(new ShowConfirmPopupEvent("Quit?", null, () => done.Add("cancel")));
        var confirm = Popup<BasePopup>("ConfirmPopup");
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("First", () => done.Add("first")));
        MessageBroker.Default.Publish(new ShowMessagePopupEvent("Second", null));
        // Confirming after "Second" runs nothing, so publishing a popup again replaces the earlier
        // action ("first") rather than keeping it.
        Popup<BasePopup>("MessagePopup").BtnConfirm.onClick.Invoke();
        MessageBroker.Default.Publish(new ShowConfirmPopupEvent("Again?", () => done.Add("yes"), null));
        // Republishing "Again?" reuses the same confirm instance. Its null second action replaced
        // "cancel", so closing adds nothing and done stays empty.
        Assert.Same(confirm, Popup<BasePopup>("ConfirmPopup"));
        confirm.BtnClose.onClick.Invoke();
        Assert.Empty(done);

        MessageBroker.Default.Publish(new ShowRewardPopupEvent("", new List<Item> { Gem(1), Gem(2), Gem(3) }, null));
        EngineHost.Step(2);
        MessageBroker.Default.Publish(new ShowRewardPopupEvent("", new List<Item> { Gem(9) }, null));
        EngineHost.Step(2);
        var reward = Popup<ShowRewardPopup>("RewardPopup");
        // After showing three gems and then one, the popup still owns three views but shows only
        // the one for 9. Views are kept and hidden, not destroyed.
        Assert.Equal(3, reward.GetComponentsInChildren<ItemVisualUi>(true).Length);
        Assert.Equal("9", Get<Text>(ShownViews(reward.transform).Single(), "value").text);
    }

    [Fact]
    public void ScreenCoversToastShowHideLoadAndProcess()
    {
        var toast = Cover();
        Assert.False(toast.transform.parent.gameObject.activeSelf);
        ScreenCover.ShowToast("Hello");
        Assert.True(toast.transform.parent.gameObject.activeSelf);
        Assert.Equal("Hello", toast.text);
        // A toast stays up for about 100 frames: it is still shown before this step and gone after
        // 101.
        EngineHost.Step(101);
        Assert.False(toast.transform.parent.gameObject.activeSelf);

        var panel = (RectTransform)Node("Panel", null, false).transform;
        ScreenCover.ShowUiElement(new UiElementShowUp(panel));
        Assert.True(panel.gameObject.activeSelf);
        // Showing a panel activates it at scale 0, reaching scale 1 within 13 frames. Hiding
        // deactivates it within 11 frames.
        Assert.Equal(0f, panel.localScale.x);
        EngineHost.Step(13);
        Assert.Equal(1f, panel.localScale.x);
        ScreenCover.ShowUiElement(new UiElementShowUp(panel, false));
        EngineHost.Step(11);
        Assert.False(panel.gameObject.activeSelf);

        var loadingObject = Node("Loading Cover", null, false);
        var loading = loadingObject.AddComponent<LoadingCover>();
        var group = loadingObject.AddComponent<CanvasGroup>();
        var image = Add<Image>("Loading Image", loadingObject.transform);
        Set(loading, "loadingImage", image);
        Set(loading, "canvasGroup", group);
        var ranAt = -1f;
        // The callback records the group's alpha when it runs. Reading 1 within 22 frames shows it
        // runs only after the fade-in finishes, and by then the loading image has a sprite.
        loading.ShowLoadingImage(() => ranAt = group.alpha, 1);
        Assert.True(loadingObject.activeSelf);
        EngineHost.Step(22);
        Assert.Equal(1f, ranAt);
        Assert.NotNull(image.sprite);
        // Thirty more frames fade the group back to 0 and deactivate the cover.
        EngineHost.Step(30);
        Assert.False(loadingObject.activeSelf);
        Assert.Equal(0f, group.alpha);

        var processObject = Node("Process Cover", null, false);
        var process = processObject.AddComponent<ProcessCover>();
        var message = Label(processObject.transform);
        Set(process, "messageText", message);
        // While the process cover is up, back navigation is blocked. After about 100 frames the
        // cover shows "Please wait a second."
        process.EnableProcessCover(true);
        Assert.True(processObject.activeSelf);
        Assert.False(ApplicationHandler.IsAllowBack);
        EngineHost.Step(101);
        Assert.Equal("Please wait a second.", message.text);
        process.EnableProcessCover(false);
        Assert.True(ApplicationHandler.IsAllowBack);
        Assert.False(processObject.activeSelf);
        // Turning the cover off allows back again, and the message text is left as it was rather
        // than cleared.
        EngineHost.Step(100);
        Assert.Equal("Please wait a second.", message.text);
        NoErrors();
    }

    [Fact]
    public void NewToastRestartsTimerAndReshowCancelsRunningHide()
    {
        var toast = Cover();
        ScreenCover.ShowToast("First");
        // A second toast at frame 75 restarts the timer. At frame 150, past the first toast's 101,
        // it is still shown with the new text, and it ends 101 frames after it started.
        EngineHost.Step(75);
        ScreenCover.ShowToast("Second");
        EngineHost.Step(75);
        Assert.True(toast.transform.parent.gameObject.activeSelf);
        Assert.Equal("Second", toast.text);
        EngineHost.Step(26);
        Assert.False(toast.transform.parent.gameObject.activeSelf);

        var panel = (RectTransform)Node("Panel").transform;
        // A show request sent five frames into a hide cancels that hide, so the panel ends active
        // at full scale.
        ScreenCover.ShowUiElement(new UiElementShowUp(panel, false));
        EngineHost.Step(5);
        ScreenCover.ShowUiElement(new UiElementShowUp(panel));
        EngineHost.Step(20);
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal(1f, panel.localScale.x);
    }

    [Fact]
    public void PoolHandsOutInactiveObjectsAndGrowsWhenAllAreInUse()
    {
        var coin = new GameObject("Coin");
        coin.SetActive(false);
        // With initAmount 2, the same inactive instance is handed out until the caller activates
        // it. Once both are in use, a third request grows the pool, and a deactivated object
        // becomes available again.
        var item = new ObjectPoolItem { poolItem = coin, initAmount = 2 };
        var first = ObjectPooler.Instance.GetPooledObject(item);
        Assert.False(first.activeSelf);
        Assert.Same(first, ObjectPooler.Instance.GetPooledObject(item));
        first.SetActive(true);
        var second = ObjectPooler.Instance.GetPooledObject(item);
        second.SetActive(true);
        var third = ObjectPooler.Instance.GetPooledObject(item);
        Assert.Equal(3, new[] { first, second, third }.Distinct().Count());
        first.SetActive(false);
        Assert.Same(first, ObjectPooler.Instance.GetPooledObject(item));
        NoErrors();
    }

    [Fact]
    public void PoolStaysSingleAndSharesOneListPerPrefab()
    {
        var pooler = ObjectPooler.Instance;
        var extra = new GameObject("Second Pooler").AddComponent<ObjectPooler>();
        // A second ObjectPooler is destroyed within one frame, and Instance keeps pointing at the
        // first.
        EngineHost.Step();
        Assert.True(extra == null);
        Assert.Same(pooler, ObjectPooler.Instance);

        var coin = new GameObject("Coin");
        coin.SetActive(false);
        pooler.GetPooledObject(new ObjectPoolItem { poolItem = coin, initAmount = 1 }).SetActive(true);
        // Pools are keyed by the prefab's instance id, so a second ObjectPoolItem for the same
        // coin shares the existing list. Its initAmount of 5 adds nothing: the list holds 2, the
        // first item's 1 plus one grown when it was in use.
        var big = new ObjectPoolItem { poolItem = coin, initAmount = 5 };
        pooler.GetPooledObject(big).SetActive(true);
        Assert.Equal(2, Get<Dictionary<int, List<GameObject>>>(pooler, "pooler")[coin.GetInstanceID()].Count);
    }

    [Fact]
    public void SceneHubSwitchesScenesKeepingPersistentObjects()
    {
        var hub = new GameObject("Spin Controller").AddComponent<SpinController>();
        var keep = new GameObject("Persistent").AddComponent<DontDestroyOnLoadScript>();
        MainCanvas();
        var camera = new GameObject("UI Camera");
        camera.AddComponent<Camera>();
        camera.AddComponent<GameCameraUI>();
        Assert.NotNull(GameCameraUI.CameraUI);

        // The yes option loads scene 7 and stores 0, the scene being left, as LastScene. The hub
        // is destroyed, the DontDestroyOnLoad object survives, and the canvas and UI camera
        // statics are cleared.
        hub.PressYesOption();
        Assert.Equal(7, Application.loadedLevel);
        Assert.Equal(0, PlayerPrefs.GetInt("LastScene"));
        Assert.True(hub == null);
        Assert.False(keep == null);
        Assert.Null(GameMainCanvas.Instance);
        Assert.Null(GameCameraUI.CameraUI);

        Application.LoadLevel(PlayerPrefs.GetInt("LastScene"));
        hub = new GameObject("Spin Controller").AddComponent<SpinController>();
        // Help loads scene 8. Going to the shop from there loads 7 again and records 8 as
        // LastScene.
        hub.ToHelp();
        Assert.Equal(8, Application.loadedLevel);
        new GameObject("Spin Controller").AddComponent<SpinController>().ToShop(true);
        Assert.Equal(7, Application.loadedLevel);
        Assert.Equal(8, PlayerPrefs.GetInt("LastScene"));
        Assert.False(keep == null);
        NoErrors();
    }
}
