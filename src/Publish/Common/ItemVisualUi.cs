/*
 * Draws one Item as an icon plus a value label. Callers assign itemData first and then call
 * Refresh.
 */
using Inventory;
using UnityEngine;
using UnityEngine.UI;

namespace Publish.Common
{
    public class ItemVisualUi : MonoBehaviour
    {
        [SerializeField] private Image icon;
        [SerializeField] private Text value;
        public Item itemData;
        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        /// <summary>
        /// itemData must be set before this runs. Native size resizes the Image to the sprite's own
        /// pixel size; pass false to keep the layout's size.
        /// </summary>
        public void Refresh(bool isSetNativeSize = true)
        {
            icon.sprite = ScriptableObjectData.ItemDatabase.GetItemIcon(itemData.itemType, itemData.GetId());
            if (isSetNativeSize)
            {
                icon.SetNativeSize();
            }
            // Concatenating string.Empty turns the value into its text form.
            value.text = itemData.value + string.Empty;
        }
    }
}
