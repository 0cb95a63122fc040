/*
 * Serializable record of an ItemType, an integer itemId and an integer value.
 */
using Inventory;

namespace SpinWheel.Model
{
    [System.Serializable]
    public class SpinRewardItem
    {
        public ItemType itemType;
        public int itemId;
        public int value;
    }
}
