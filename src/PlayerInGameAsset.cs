/*
 * Serializable wallet holding gold, stamina, gems, chips, five crafting materials and the
 * remove-ads flag, with defaults taken from GameConfig. ModifyAsset adds a signed amount to the
 * field chosen by an AssetId, then saves through the game data manager and dispatches an
 * AssetChangedEvent. IsAssetAvailable compares a balance with a required amount and can raise a
 * warning event or a message popup when it falls short. GetOfflineStamina tops stamina up toward
 * MAX_STAMINA.
 */
using System;
using System.Runtime.Serialization;
using UnityEngine;
using GameEvents;
using Common.Utilities;

[Serializable]
public class PlayerInGameAsset
{
	private int gold;
    private int stamina;
    private bool removeAds;
    /// <summary>
    /// OptionalField lets saves written before these fields existed still load.
    /// </summary>
    [OptionalField] private int headstoneMaterial;
    [OptionalField] private int dogBoneMaterial;
    [OptionalField] private int hotdogMaterial;
    [OptionalField] private int iceStoneMaterial;
    [OptionalField] private int fireTailMaterial;

    [OptionalField] private int chip;
    [OptionalField] private int gem;

    /// <summary>
    /// With the defaults a new player starts with 1000 gold, 5 stamina, 10 chips and 100 gems;
    /// materials always start at 0.
    /// </summary>
    public PlayerInGameAsset(int initGold = GameConfig.INIT_GOLD,int initStamina = GameConfig.INIT_STAMINA, int initChip = GameConfig.INIT_CHIP, bool initRemoveAds = false, int initGem = GameConfig.INIT_GEM)
	{
        gold = initGold;
        stamina = initStamina;
        removeAds = initRemoveAds;
        chip = initChip;
        gem = initGem;
        headstoneMaterial = 0;
        dogBoneMaterial = 0;
        hotdogMaterial = 0;
        fireTailMaterial = 0;
        iceStoneMaterial = 0;
    }

    /// <summary>
    /// Writing through this setter neither saves nor dispatches an event; ModifyAsset is the path
    /// that does both.
    /// </summary>
    public int Gold
    {
        get { return gold; }
        set { gold = value; }
    }

    public int Stamina
    {
        get { return stamina; }
        set { stamina = value; }
    }

    public bool RemoveAds
    {
        get
        {
            return removeAds;
        }
    }

    public int IceStoneMaterial
    {
        get
        {
            return iceStoneMaterial;
        }

        set
        {
            iceStoneMaterial = value;
        }
    }

    public int FireTailMaterial
    {
        get
        {
            return fireTailMaterial;
        }

        set
        {
            fireTailMaterial = value;
        }
    }

    public int DogBoneMaterial
    {
        get
        {
            return dogBoneMaterial;
        }

        set
        {
            dogBoneMaterial = value;
        }
    }

    public int HeadstoneMaterial
    {
        get
        {
            return headstoneMaterial;
        }

        set
        {
            headstoneMaterial = value;
        }
    }

    public int HotdogMaterial
    {
        get
        {
            return hotdogMaterial;
        }

        set
        {
            hotdogMaterial = value;
        }
    }

    /// <summary>
    /// Read-only, so chips change only through ModifyAsset.
    /// </summary>
    public int Chip
    {
        get
        {
            return chip;
        }
    }

    public int Gem
    {
        get
        {
            return gem;
        }

        set
        {
            gem = value;
        }
    }

    public void GetOfflineStamina(int value)
    {
        // A balance already at or above the cap is left unchanged, so stamina pushed to 7 through
        // ModifyAsset stays at 7.
        if (stamina >= GameConfig.MAX_STAMINA)
            return;
        // Example: stamina 2 with value 4 gives min(6, 5) = 5.
        stamina = Mathf.Min(stamina + value, GameConfig.MAX_STAMINA);
        // A negative result, e.g. from a large negative value, is replaced with the full cap
        // rather than with zero.
        if(stamina < 0)
        {
            stamina = GameConfig.MAX_STAMINA;
        }
    }

    public void RemoveAdsFromApp()
    {
        removeAds = true;
    }

    /// <summary>
    /// OnDeserializing runs before stored values are read, so materials missing from an older save
    /// end at 0 while materials that were saved overwrite these zeros.
    /// </summary>
    [OnDeserializing]
    private void SetDefaultMaterialValue(StreamingContext sc)
    {
        fireTailMaterial = 0;
        dogBoneMaterial = 0;
        iceStoneMaterial = 0;
        hotdogMaterial = 0;
        headstoneMaterial = 0;
    }

    /// <summary>
    /// value is signed and added without bounds checking, e.g. gold 100 modified by -150 becomes
    /// -50, so callers check IsAssetAvailable before spending.
    /// </summary>
    public void ModifyAsset(AssetId asset, int value,bool updateImediately = true)
    {
        switch (asset)
        {
            case AssetId.GOLD_ID:
                gold += value;
                break;
            case AssetId.STAMINA_ID:
                stamina += value;
                break;
            case AssetId.DOGBONE_ID:
                dogBoneMaterial += value;
                break;
            case AssetId.FIRETAIL_ID:
                fireTailMaterial += value;
                break;
            case AssetId.HEADSTONE_ID:
                headstoneMaterial += value;
                break;
            case AssetId.HOTDOG_ID:
                hotdogMaterial += value;
                break;
            case AssetId.ICESTONE_ID:
                iceStoneMaterial += value;
                break;
            case AssetId.CHIP_ID:
                chip += value;
                break;
            case AssetId.GEM_ID:
                gem += value;
                break;

            default:
                // Throws before any field changes, any save or any dispatch, so an unknown id
                // leaves the wallet as it was.
                throw new ArgumentOutOfRangeException("asset", asset, null);
        }
        // updateImediately only travels on the event; the save happens either way.
        GameInit.Instance.GameDataManager.SavePlayerInGameAsset();
        Singleton<GameEvent.EventDispatcher>.Instance.Dispatch(new AssetChangedEvent(asset, updateImediately, false));
    }

    public bool IsAssetAvailable(Inventory.Item asset, bool showMessangeIfUnavailable = false)
    {
        // Always passes warningInvalid as true, so a shortfall dispatches AssetInvaidWarning and,
        // when requested, also publishes a popup through UniRx's MessageBroker.
        var result = IsAssetAvailable(asset.id, asset.value, true);
        if (!result  && showMessangeIfUnavailable)
        {
            UniRx.MessageBroker.Default.Publish(new UI.Common.Popups.ShowMessagePopupEvent(string.Format("Not enough resource value"), null));
        }
        return result;
    }

    /// <summary>
    /// An equal balance counts as enough: gold 50 against needVolume 50 returns true.
    /// </summary>
    public bool IsAssetAvailable(AssetId assetId, int needVolume, bool warningInvalid = true)
    {
        var result = false;
        switch (assetId)
        {
            case AssetId.GOLD_ID:
                result = gold >= needVolume;
                break;
            case AssetId.STAMINA_ID:
                result = stamina >= needVolume;
                break;
            case AssetId.DOGBONE_ID:
                result = dogBoneMaterial >= needVolume;
                break;
            case AssetId.FIRETAIL_ID:
                result = fireTailMaterial >= needVolume;
                break;
            case AssetId.HEADSTONE_ID:
                result = headstoneMaterial >= needVolume;
                break;
            case AssetId.HOTDOG_ID:
                result = hotdogMaterial >= needVolume;
                break;
            case AssetId.ICESTONE_ID:
                result = iceStoneMaterial >= needVolume;
                break;
            case AssetId.CHIP_ID:
                result = chip >= needVolume;
                break;
            case AssetId.GEM_ID:
                result = gem >= needVolume;
                break;

            default:
                throw new ArgumentOutOfRangeException("asset", assetId, null);
        }
        if (!result && warningInvalid)
        {
            Singleton<GameEvent.EventDispatcher>.Instance.Dispatch(new AssetInvaidWarning(assetId));
        }
        return result;
    }
}
