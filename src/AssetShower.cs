/*
 * Keeps one UI text label in step with a single player asset chosen in the Inspector, and flashes
 * the label red when that asset is reported short. AssetShower subscribes to both event types on
 * the shared GameEvent dispatcher while enabled and unsubscribes when disabled. On each accepted
 * change event it rereads the value from GameInit's PlayerInGameAsset. The events carry only an
 * asset id and two flags, never the new value.
 */
using System;
using Common.Utilities;
using DG.Tweening;
using UnityEngine;
using GameEvent.Contracts;
using UnityEngine.UI;

// ReSharper disable once CheckNamespace
public class AssetChangedEvent : IGameEvent
{
    /// <summary>
    /// With the default flags, only displays bound to this assetId redraw at once. With
    /// justUpdateView true, every listening display redraws whatever its id.
    /// </summary>
    public AssetChangedEvent(AssetId assetId, bool updateImediately = true, bool  justUpdateView = false)
    {
        AssetId = assetId;
        UpdateImediately = updateImediately;
        JustUpdateView = justUpdateView;
    }

    public AssetId AssetId { get; set; }

    /// <summary>
    /// False lets a publisher announce a change for an id without any matching display redrawing.
    /// </summary>
    public bool UpdateImediately { get; set; }
    
    public bool JustUpdateView { get; set; }
}

public class AssetInvaidWarning : IGameEvent
{
    public AssetInvaidWarning(AssetId assetId)
    {
        AssetId = assetId;
    }

    public AssetId AssetId { get; set; }
}

// ReSharper disable once CheckNamespace
public class AssetShower : MonoBehaviour
{
    [SerializeField] private Text txtAsset;
    [SerializeField] private AssetId assetId;
    private Tweener effecTweener;
    private GameEvent.EventDispatcher eventDispatcher;

    private void Awake()
    {
        // Awake runs before the first OnEnable, so the dispatcher is ready when the listeners are
        // registered there.
        eventDispatcher = Singleton<GameEvent.EventDispatcher>.Instance;
    }

    private void OnEnable()
    {
        eventDispatcher.AddListener<AssetChangedEvent>(OnAssetChangedHandler);
        eventDispatcher.AddListener<AssetInvaidWarning>(AssetInvaidWarningHandler);
        // The label is reread on every enable because events published while the display was
        // disabled were not heard.
        ShowAsset();
    }

    private void AssetInvaidWarningHandler(AssetInvaidWarning @event)
    {
        if (@event.AssetId == assetId)
        {
            DoTextWarningColorEffect();
        }
    }

    private void OnAssetChangedHandler(AssetChangedEvent @event)
    {
        // JustUpdateView skips the id check, so one such event redraws every AssetShower, not just
        // the matching one.
        if (@event.JustUpdateView)
        {
            ShowAsset();
            return;
        }
        if (@event.AssetId != assetId)
        {
            return;
        }
        if (@event.UpdateImediately)
        {
            ShowAsset();
        }
    }

    /// <summary>
    /// Most assets show a bare number. Stamina and chip show value over cap, e.g. a Stamina of 3
    /// with MAX_STAMINA 5 gives "3/5".
    /// </summary>
    private void ShowAsset()
    {
        switch (assetId)
        {
            case AssetId.GOLD_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Gold.ToString();
                break;
            case AssetId.STAMINA_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Stamina + "/" + GameConfig.MAX_STAMINA;
                break;
            case AssetId.DOGBONE_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.DogBoneMaterial.ToString();
                break;
            case AssetId.FIRETAIL_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.FireTailMaterial.ToString();
                break;
            case AssetId.HEADSTONE_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.HeadstoneMaterial.ToString();
                break;
            case AssetId.HOTDOG_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.HotdogMaterial.ToString();
                break;
            case AssetId.ICESTONE_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.IceStoneMaterial.ToString();
                break;
            case AssetId.CHIP_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Chip + "/" + GameConfig.MAX_CHIP;
                break;
            case AssetId.GEM_ID:
                txtAsset.text = GameInit.Instance.GameDataManager.PlayerInGameAsset.Gem.ToString();
                break;
            default:
                // An AssetId with no case here throws, so a display can't be set to a new id until
                // a case is added.
                throw new ArgumentOutOfRangeException();
        }
    }

    private void OnDisable()
    {
        // Unregisters both handlers so a disabled display reacts to no events until it is enabled
        // again.
        if(eventDispatcher != null)
        {
            eventDispatcher.RemoveListener<AssetChangedEvent>(OnAssetChangedHandler);
            eventDispatcher.RemoveListener<AssetInvaidWarning>(AssetInvaidWarningHandler);
        }
    }

    private void DoTextWarningColorEffect()
    {
        // A warning that arrives during a running flash kills it without completing and resets to
        // white, so the new flash starts from white rather than from a half-red tint.
        if (effecTweener != null)
        {
            effecTweener.Kill(false);
            txtAsset.color = Color.white;
        }
        // Each leg takes 0.05 s and there are 5 yoyo loops: white to red, red to white, white to
        // red, red to white, white to red, 0.25 s in all. An odd loop count ends on red, so
        // OnComplete forces the label back to white.
        effecTweener = txtAsset.DOColor(Color.red, 0.05f).SetLoops(5, LoopType.Yoyo).OnComplete(() => txtAsset.color = Color.white);
    }
}
