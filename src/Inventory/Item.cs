/*
 * A serializable item entry; GetId gives powerUp for POWERUP items and id for any other type.
 */
using System;

namespace Inventory
{
    [Serializable]
    public class Item
    {
        public ItemType itemType;
        public AssetId id;
        public EPowerUp powerUp;
        public int value;

        public int GetId()
        {
            return itemType == ItemType.POWERUP ? (int)powerUp : (int)id;
        }
    }
}
