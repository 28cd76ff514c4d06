/*
 * Draws one inventory slot, with its icon, stack count, rarity colours and a crafting-recipe
 * marker, and reports clicks. OnChange shows an empty slot when the item value or its item is
 * missing and ignores ids other than this slot's; otherwise it fills the slot. OnClick raises the
 * selection event only for a slot that holds an item.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVAZA
{
    public class InventoryListingItem : MonoBehaviour
    {
        public ResourceItemValue ItemValue;
        public Image Background;
        public GameObject EmptySlotObject;
        public Image ItemImage;
        public Image ItemTypeIndicator;
		public Image[] ItemRarityColorables;
        public GameObject AmountObject;
        public TextMeshProUGUI AmountText;
        public GameEvent InventoryItemValueSelectedEvent;

        public void OnChange(string itemValueId)
        {
            // A value with no item counts as empty too, so later steps can read ItemValue.Item
            // freely.
            if (ItemValue == null || ItemValue.Item == null)
            {
                EmptySlotObject.SetActive(true);
                ItemImage.gameObject.SetActive(false);
                return;
            }

            if (itemValueId != ItemValue.Id)
            {
                return;
            }

            if (ItemValue.Item != null)
            {
                EmptySlotObject.SetActive(false);
                ItemImage.gameObject.SetActive(true);
            }

            if (ItemValue?.Item?.Icon != null)
            {
                ItemImage.sprite = ItemValue.Item.Icon;
            }

            AmountObject.SetActive(false);

            // The count shows only for stacks above one; e.g. an amount of 1 hides the badge,
            // while 5 shows "5".
            if (ItemValue.Amount > 1)
            {
                AmountObject.SetActive(true);
                AmountText.text = ItemValue.Amount.ToString();
            }
		
			if(ItemValue.Item.Rarity != null)
			{
				// The loop runs to the shorter of the rarity's colours and the colourable images;
				// e.g. 3 colours and 2 images colour images 0 and 1 only. When Colors is null,
				// comparing with its null length is false, so nothing is coloured.
				for(int i = 0; i < ItemValue.Item.Rarity.Colors?.Length && i < ItemRarityColorables.Length; i++)
				{
					// Images beyond the colour count are not touched and keep their previous
					// state.
					if(ItemRarityColorables?[i]!= null &&  ItemValue.Item.Rarity.Colors?[i] != null)
					{
						ItemRarityColorables[i].gameObject.SetActive(true);
						ItemRarityColorables[i].color = ItemValue.Item.Rarity.Colors[i];
					}
				}
			}
			else
			{
				// Without a rarity, every assigned colourable is hidden.
				for(int i = 0; i < ItemRarityColorables.Length; i++)
				{
					if(ItemRarityColorables?[i] != null)
					{
						ItemRarityColorables[i].gameObject.SetActive(false);
					}
				}
			}
			bool isCraftingRecipe = Utils.IsCraftingRecipe(ItemValue);

            // The recipe marker is optional and skipped when unassigned.
            if (ItemTypeIndicator != null)
            {
                ItemTypeIndicator.gameObject.SetActive(isCraftingRecipe);
            }
        }

        public void OnClick()
        {
            if (InventoryItemValueSelectedEvent != null && ItemValue != null && ItemValue.Item != null)
            {
                InventoryItemValueSelectedEvent.Raise(ItemValue);
            }
        }
    }
}
