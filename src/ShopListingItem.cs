/*
 * Draws one shop slot, with its icon, stack count and a marker for items that transform into a
 * permanent collectable, and reports clicks. OnChange shows an empty slot when no item value is
 * set and ignores ids other than this slot's. OnClick raises the selection event with the item,
 * which may be null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVAZA
{
    public class ShopListingItem : MonoBehaviour
    {
        public ResourceItemValue ItemValue;
        public GameObject EmptySlotObject;
        public Image ItemImage;
        public Image ItemTypeIndicatorImage;
        public GameObject AmountObject;
        public TextMeshProUGUI AmountText;
        public GameEvent ShopItemValueSelectedEvent;

        public void OnChange(string itemValueId)
        {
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

            EmptySlotObject.SetActive(false);
            ItemImage.gameObject.SetActive(true);

            if (ItemValue?.Item?.Icon != null)
            {
                ItemImage.sprite = ItemValue.Item.Icon;
            }

            AmountObject.SetActive(false);

            // A stack of 1 shows no count; e.g. an amount of 4 shows "4".
            if (ItemValue.Amount > 1)
            {
                AmountObject.SetActive(true);
                AmountText.text = ItemValue.Amount.ToString();
            }

            // The scan walks the targets of every transformation, skipping null targets, and the
            // flag becomes true at the first PermanentCollectableItem target.
            bool isPowerUpItem = false;

            if (ItemValue.Item.Transformations != null)
            {
                foreach (var transform in ItemValue.Item.Transformations)
                {
                    if (transform.TargetItems != null)
                    {
                        foreach (var targetitem in transform.TargetItems)
                        {

                            if (targetitem.Item == null)
                            {
                                continue;
                            }

                            if (targetitem.Item is PermanentCollectableItem)
                            {
                                isPowerUpItem = true;
                                // The break leaves only the inner loop, so later transformations
                                // are still scanned but can never reset the flag.
                                break;
                            }
                        }
                    }
                }
            }

            // Unlike the inventory slot's marker, this indicator is used without a null check, so
            // the prefab must assign it.
            ItemTypeIndicatorImage.gameObject.SetActive(isPowerUpItem);
        }

        public void OnClick()
        {
            if (ShopItemValueSelectedEvent != null)
            {
                ShopItemValueSelectedEvent.Raise(ItemValue);
            }
        }
    }
}
