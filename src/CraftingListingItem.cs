/*
 * Draws one recipe slot in the crafting listing and reports clicks. OnChange shows an empty slot
 * when no item is set and ignores ids other than this slot's item. Otherwise it shows the icon and
 * turns on the amount marker only when the inventory holds the materials of the item's first
 * transformation. OnClick raises the selection event with the item when both the event and the
 * item are present.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVAZA
{
    public class CraftingListingItem : MonoBehaviour
    {
        public PermanentCollectableItemValue ItemValue;
        public GameObject EmptySlotObject;
        public Image Background;
        public Image ItemImage;
        public GameObject AmountObject;
        public TextMeshProUGUI AmountText;
        public GameEvent CraftingItemValueSelectedEvent;
        public PlayerSaveManager PlayerSaveManager;

        public void OnChange(string itemValueId)
        {
            // The save manager is looked up on first use, because the listing page spawns this
            // slot and calls OnChange without assigning it.
            if(this.PlayerSaveManager == null)
            {
                this.PlayerSaveManager = Utils.GetPlayerSaveManager();
            }

            if (ItemValue == null)
            {
                EmptySlotObject.SetActive(true);
                ItemImage.gameObject.SetActive(false);
                AmountObject.SetActive(false);
                return;
            }

            if (itemValueId != ItemValue.Id)
            {
                return;
            }

            bool hasMaterials;

            // Only the first transformation's sources are checked, so a drawn item needs at least
            // one transformation.
            hasMaterials = this.PlayerSaveManager.CurrentPlayerSave.Inventory.HasRequiredItemAmounts(ItemValue.Item.Transformations[0].SourceItems);

            EmptySlotObject.SetActive(false);
            ItemImage.gameObject.SetActive(true);

            if (ItemValue?.Item?.Icon != null)
            {
                ItemImage.sprite = ItemValue.Item.Icon;
            }

            AmountObject.SetActive(hasMaterials);
            // The amount text itself stays hidden; the marker alone signals that the materials are
            // available.
            AmountText.gameObject.SetActive(false);
        }

        public void OnClick()
        {
            if (CraftingItemValueSelectedEvent != null && ItemValue != null)
            {
                CraftingItemValueSelectedEvent.Raise(ItemValue);
            }
        }
    }
}
