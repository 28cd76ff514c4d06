/*
 * Draws one inventory cell for a ResourceItemValue: an icon, an amount label, a type marker and
 * rarity colors. Clicking the cell raises a selection event with that value. Init and OnChange
 * redraw from ItemValue, and OnChange acts as an id-filtered change listener. InitRecipeMaterial
 * instead shows a bare ResourceItem with text and a sufficiency flag supplied by the caller, and
 * it does not set ItemValue. The remaining setters let an owning list, such as the shop listing,
 * reuse the type marker as a currency marker and disable the button.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class InventoryUIGridItem : MonoBehaviour
    {
        [SerializeField] public ResourceItemValue ItemValue;
        
        [SerializeField] public GameObject EmptySlotObject;
        [SerializeField] public GameObject ItemObject;
        [SerializeField] public Image ItemImage;
        
        [SerializeField] public Image ItemTypeIndicator;
        
        /// <summary>
        /// CraftingColor marks items whose transformations yield a PermanentCollectableItem;
        /// PlaceableColor marks those that yield a PlaceableItem.
        /// </summary>
        [SerializeField] public Color CraftingColor;
        [SerializeField] public Color PlaceableColor;

        [SerializeField] public Image CraftableIndicator;
        
        [SerializeField] public Image[] RarityIndicators;
        
        [SerializeField] public GameObject AmountObject;
        [SerializeField] public TextMeshProUGUI AmountText;
        
        [SerializeField] public Button Button;
        
        [SerializeField] public GameEvent InventoryItemValueSelectedEvent;
        
        public void Init(ResourceItemValue itemValue)
        {
            ItemValue = itemValue;
            
            OnChange(itemValue?.Id);
        }

        /// <summary>
        /// ItemValue is left as it was, so OnClick raises the earlier value, or nothing when none
        /// was set.
        /// </summary>
        public void InitRecipeMaterial(ResourceItem item, string text, bool recipeAmountSufficient)
        {
            if (item == null)
            {
                EmptySlotObject.SetActive(true);
                ItemObject.SetActive(false);
                
                return;
            }
            
            EmptySlotObject.SetActive(false);
            ItemObject.SetActive(true);
            
            ItemImage.sprite = item.Icon;
            
            // Unlike OnChange, this path always shows the amount label, with the caller's text as
            // given.
            AmountObject.SetActive(true);
            AmountText.text = text;
            
            ItemRarity rarity = item.Rarity;
            if (rarity != null && RarityIndicators != null && RarityIndicators.Length > 0)
            {
                for (int i = 0; i < RarityIndicators.Length; i++)
                {
                    if (rarity.Colors == null || rarity.Colors.Length == 0)
                    {
                        RarityIndicators[i].color = rarity.MainColor;
                    }
                    else
                    {
                        RarityIndicators[i].color = rarity.Colors[i % rarity.Colors.Length];
                    }
                }
            }
            else
            {
                // Without a rarity the indicators are hidden; OnChange never switches them back
                // on.
                foreach (var i in RarityIndicators)
                {
                    i.gameObject.SetActive(false);
                }
            }

            if (CraftableIndicator != null)
            {
                // Shown only when the caller reports enough of this material.
                CraftableIndicator.gameObject.SetActive(recipeAmountSufficient);
            }
        }
        
        public void OnChange(string itemValueId)
        {
            if (ItemValue == null || ItemValue.Item == null)
            {
                EmptySlotObject.SetActive(true);
                ItemObject.SetActive(false);
                
                return;
            }
            
            // Events for other item values leave the cell untouched.
            if (itemValueId != ItemValue.Id)
            {
                return;
            }
            
            if (ItemValue.Item != null)
            {
                EmptySlotObject.SetActive(false);
                ItemObject.SetActive(true);
            }

            if (ItemValue?.Item?.Icon != null)
            {
                ItemImage.sprite = ItemValue.Item.Icon;
            }
            
            AmountObject.SetActive(false);
            // A single item shows no count: an amount of 1 keeps the label hidden, while 5 shows
            // "5".
            if (ItemValue.Amount > 1)
            {
                AmountObject.SetActive(true);
                AmountText.text = ItemValue.Amount.ToString();
            }

            
            bool isPermanent = false;
            bool isPlaceable = false;
            if (ItemValue.Item.Transformations != null)
            {
                // Each break leaves only the inner loop. The first qualifying target of each
                // transformation is recorded, later transformations are still scanned, and both
                // flags can end up true.
                foreach (var transformation in ItemValue.Item.Transformations)
                {
                    if (transformation.TargetItems != null)
                    {
                        foreach (var targetItemAmount in transformation.TargetItems)
                        {
                            if (targetItemAmount.Item == null)
                            {
                                continue;
                            }

                            if (targetItemAmount.Item is PermanentCollectableItem)
                            {
                                isPermanent = true;
                                break;
                            }
                            if (targetItemAmount.Item is PlaceableItem)
                            {
                                isPlaceable = true;
                                break;
                            }
                        }
                    }
                }
            }
            
            if (ItemTypeIndicator != null)
            {
                // A permanent result wins over a placeable one; with neither, the marker is hidden
                // and its color reset to white.
                if (isPermanent)
                {
                    ItemTypeIndicator.gameObject.SetActive(true);
                    ItemTypeIndicator.color = CraftingColor;
                }
                else if (isPlaceable)
                {
                    ItemTypeIndicator.gameObject.SetActive(true);
                    ItemTypeIndicator.color = PlaceableColor;
                }
                else
                {
                    ItemTypeIndicator.gameObject.SetActive(false);
                    ItemTypeIndicator.color = Color.white;
                }
            }
            
            ItemRarity rarity = ItemValue.Item.Rarity;
            if (rarity != null && RarityIndicators != null && RarityIndicators.Length > 0)
            {
                for (int i = 0; i < RarityIndicators.Length; i++)
                {
                    if (rarity.Colors == null || rarity.Colors.Length == 0)
                    {
                        RarityIndicators[i].color = rarity.MainColor;
                    }
                    else
                    {
                        RarityIndicators[i].color = rarity.Colors[i % rarity.Colors.Length];
                    }
                }
            }
        }

        public void SetIndicatorActive(bool active)
        {
            if (ItemTypeIndicator != null)
            {
                ItemTypeIndicator.gameObject.SetActive(active);
            }
        }

        /// <summary>
        /// The color is reset to white so the sprite is shown untinted rather than in a type color.
        /// </summary>
        public void SetIndicatorSprite(Sprite sprite)
        {
            if (ItemTypeIndicator != null)
            {
                ItemTypeIndicator.sprite = sprite;
                ItemTypeIndicator.color = Color.white;
            }
        }

        /// <summary>
        /// Only toggles whether the button responds; the cell's visuals stay as drawn.
        /// </summary>
        public void SetEnabled(bool enabled)
        {
            if (Button != null)
            {
                Button.interactable = enabled;
            }
        }
        
        public void OnClick()
        {
            // No event is raised for a cell without an item value, including a cell filled only by
            // InitRecipeMaterial.
            if (InventoryItemValueSelectedEvent != null && ItemValue != null)
            {
                InventoryItemValueSelectedEvent.Raise(ItemValue);
            }
        }
    }
}
