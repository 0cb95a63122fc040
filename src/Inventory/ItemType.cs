namespace Inventory
{
    /// <summary>
    /// Tells which store an item's id belongs to: the wallet (AssetId) or the bought power-ups
    /// (EPowerUp).
    /// </summary>
    public enum ItemType
    {
        ASSET,
        POWERUP
    }
}
