using System.Collections.Generic;
using UnityEngine;

namespace Inventory
{
    /// <summary>
    /// Hands items to the player's data; reached through Singleton&lt;InventoryManager&gt;.
    /// </summary>
    public class InventoryManager : MonoBehaviour
    {
        public void AddResources(List<Item> items, bool updateImediately = true)
        {
            foreach (var item in items)
            {
                GameInit.Instance.GameDataManager.AddItem(item.itemType, item.GetId(), item.value, updateImediately);
            }
        }
    }
}
