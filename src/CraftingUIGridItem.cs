/*
 * Shows one recipe slot in a crafting grid. Init stores the item value and the inventory, then
 * draws the slot through OnChange. OnChange sets the icon, the craftable marker and the rarity
 * colors, and OnClick raises a selection event carrying the item value. OnChange also works as a
 * change listener that takes an id and ignores changes for other item values, so one broadcast can
 * reach every slot.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class CraftingUIGridItem : MonoBehaviour
    {
        [SerializeField] public PermanentCollectableItemValue ItemValue;
        
        [SerializeField] public GameObject EmptySlotObject;
        [SerializeField] public GameObject ItemObject;
        [SerializeField] public Image ItemImage;

        [SerializeField] public Image CraftableIndicator;
        
        [SerializeField] public Image[] RarityIndicators;
        
        [SerializeField] public GameObject AmountObject;
        [SerializeField] public TextMeshProUGUI AmountText;
        
        [SerializeField] public GameEvent CraftingItemValueSelectedEvent;
        
        /// <summary>
        /// Set only by Init; while it is null the craftable indicator stays hidden.
        /// </summary>
        private ResourceCollection _inventory;

        public void Init(PermanentCollectableItemValue itemValue, ResourceCollection inventory)
        {
            ItemValue = itemValue;
            _inventory = inventory;
            
            // Passing the slot's own id lets it through the id filter in OnChange, so the slot is
            // drawn at once.
            OnChange(itemValue?.Id);
        }

        public void OnChange(string itemValueId)
        {
            // A slot with no value or no item shows the empty placeholder, whatever id arrives.
            if (ItemValue == null || ItemValue.Item == null)
            {
                EmptySlotObject.SetActive(true);
                ItemObject.SetActive(false);
                
                return;
            }
            
            // Changes for other item values are ignored: a slot holding id "a" does nothing on
            // OnChange("b").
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
            
            // Recipe slots never show an amount.
            AmountObject.SetActive(false);
            
            var amountsSufficient = false;
            if (_inventory != null)
            {
                // The item counts as craftable when the inventory holds enough of each source item
                // of its first transformation; later transformations are not checked.
                amountsSufficient = _inventory.HasRequiredItemAmounts(ItemValue.Item.Transformations[0].SourceItems);
            }
            if (CraftableIndicator != null)
            {
                CraftableIndicator.gameObject.SetActive(amountsSufficient);
            }
            
            
            // The rarity comes from the first target item, which is cast to ResourceItem; a target
            // that is not a ResourceItem leaves the rarity null.
            var targetItems = ItemValue.Item.Transformations?[0]?.TargetItems;
            ItemRarity rarity = null;
            if (targetItems != null && targetItems.Length > 0)
            {
                rarity = (targetItems[0].Item as ResourceItem)?.Rarity;
            }
            if (rarity != null && RarityIndicators != null && RarityIndicators.Length > 0)
            {
                // Indicators cycle through the rarity colors: with three indicators and two
                // colors, they get colors 0, 1, 0.
                for (int i = 0; i < RarityIndicators.Length; i++)
                {
                    // A null or empty Colors array falls back to MainColor.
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

        public void OnClick()
        {
            // Nothing is raised for an empty slot or when no event is assigned.
            if (CraftingItemValueSelectedEvent != null && ItemValue != null)
            {
                CraftingItemValueSelectedEvent.Raise(ItemValue);
            }
        }
    }
}
