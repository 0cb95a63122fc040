/// <summary>
/// Wallet entries; AddItem casts ASSET ids to it, and ItemDatabase indexes asset icons by it.
/// </summary>
public enum AssetId
{
    GOLD_ID,
    STAMINA_ID,
    DOGBONE_ID,
    FIRETAIL_ID,
    HEADSTONE_ID,
    HOTDOG_ID,
    ICESTONE_ID,
    CHIP_ID,
    GEM_ID
}
