/*
 * Shows or hides a detail panel for a selected inventory item value and fills in its name, type
 * and rarity texts and its icon. Missing item data falls back to empty text and default colours
 * instead of throwing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class InventoryUIItemDetail : MonoBehaviour
    {
        public GameObject ItemDetailObject;
        public Image Graphic;
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Type;
        public TextMeshProUGUI Rarity;
        
        public void OnInventoryItemValueSelected(ResourceItemValue itemValue)
        {
            // A null selection hides the panel and leaves the text fields as they were.
            if (itemValue == null)
            {
                ItemDetailObject?.SetActive(false);
                return;
            }
            
            ItemDetailObject?.SetActive(true);
            Init(itemValue);
        }

        public void Init(ResourceItemValue itemValue)
        {
            Name.text = itemValue?.Item?.DisplayName ?? "";
            // The name takes the rarity colour and falls back to black, while the rarity label
            // falls back to white.
            Name.color = itemValue?.Item?.Rarity?.MainColor ?? Color.black;
            
            var type = Utils.GetResourceItemType(itemValue?.Item);
            Type.text = type?.DisplayName ?? "";
            Type.color = type?.DarkColor ?? Color.white;

            Rarity.text = itemValue?.Item?.Rarity?.DisplayName ?? "";
            Rarity.color = itemValue?.Item?.Rarity?.MainColor ?? Color.white;

            Graphic.sprite = itemValue?.Item?.Icon;
        }
    }
}
