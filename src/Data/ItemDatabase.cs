using Inventory;
using UnityEngine;

/// <summary>
/// Item icons: assetIcons indexed by AssetId, powerUpIcons indexed by EPowerUp.
/// </summary>
public class ItemDatabase : ScriptableObject
{
    [SerializeField] private Sprite[] assetIcons = new Sprite[0];
    [SerializeField] private Sprite[] powerUpIcons = new Sprite[0];

    public Sprite GetItemIcon(ItemType itemType, int id)
    {
        return itemType == ItemType.POWERUP ? powerUpIcons[id] : assetIcons[id];
    }
}
