/*
 * Two plain payload classes, one carrying a message string and one carrying a list of reward
 * items, each set once by its constructor.
 */
using System.Collections.Generic;

namespace Assets.Scripts.GameEvents
{
    public class ShowMessagepopup
    {
        public string message;

        public ShowMessagepopup(string message)
        {
            this.message = message;
        }
    }

    public class ShowRewardPopup
    {
        public List<Inventory.Item> itemList;
        public ShowRewardPopup(List<Inventory.Item> itemList)
        {
            this.itemList = itemList;
        }
    }
}
