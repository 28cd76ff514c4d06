/*
 * Fills a recipe detail page from a crafting item value and forwards the player's actions as game
 * events. Init stores the save manager. For a non-null item it sets the name, description and
 * icon. It lists the ingredients of the transformation whose target is a ResourceItem and colours
 * that list by whether the inventory holds the required amounts. It shows the craft button only
 * when that transformation exists. CraftItem raises the craft event with the stored item, and
 * Close raises the selection event with null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace WELVAZA
{
    public class CraftingItemValueDetail : MonoBehaviour
    {
        public PermanentCollectableItemValue ItemValue;
        public TextMeshProUGUI ItemNameText;
        public TextMeshProUGUI ItemDescriptionText;
        public TextMeshProUGUI IngredientsText;
        public Image ItemImage;
        public GameEvent CraftingItemValueSelected;
        public GameObject CraftButtonObject;
        public PlayerSaveManager PlayerSaveManager;
        public GameEvent CraftItemEvent;

        public void Init(PermanentCollectableItemValue itemValue, PlayerSaveManager playerSaveManager)
        {
            // The manager is stored before the null check, so it is kept even when no item is
            // given.
            PlayerSaveManager = playerSaveManager;

            if(itemValue == null)
            {
                return;
            }

            ItemValue = itemValue;

            if(ItemNameText != null)
            {
                ItemNameText.text = itemValue.Item.DisplayName;
            }

            if(ItemDescriptionText != null)
            {
                ItemDescriptionText.text = itemValue.Item.FlavorText;
            }

            if (IngredientsText != null)
            {
                // Only the transformation found for the ResourceItem target type is used; with
                // none, the ingredient text and colour stay as set in the prefab.
                var craftTransform = ItemValue.Item.HasTransformationTargetType(typeof(ResourceItem));

                if (craftTransform != null)
                {
                    bool hasIngredients = PlayerSaveManager.CurrentPlayerSave.Inventory.HasRequiredItemAmounts(craftTransform.SourceItems);
                    // The colour follows the inventory check result: green when it passes, red
                    // otherwise.
                    IngredientsText.color = hasIngredients ? Color.green : Color.red;

                    foreach (var source in craftTransform.SourceItems)
                    {
                        var resource = source.Item as ResourceItem;

                        // Lines are appended with +=, so any text already in the field stays in
                        // front; e.g. sources of 3 of one resource and 2 of another add two lines,
                        // "Name: 3" and "Name: 2".
                        IngredientsText.text += $"{resource.DisplayName}: {source.Amount}\n";
                    }
                }
            }

            if(ItemImage != null)
            {
                ItemImage.sprite = ItemValue.Item.Icon;
            }

            if(CraftButtonObject != null)
            {
                // This is the same lookup as for the ingredients, so the button shows for the same
                // recipes that get an ingredient list.
                if(ItemValue.Item.HasTransformationTargetType(typeof(ResourceItem)) != null)
                {
                    CraftButtonObject.gameObject.SetActive(true);
                }
                else
                {
                    CraftButtonObject.gameObject.SetActive(false);
                }
            }
        }

        public void CraftItem()
        {
            if (CraftItemEvent != null)
            {
                CraftItemEvent.Raise(ItemValue);
            }
        }

        public void Close()
        {
            if(CraftingItemValueSelected != null)
            {
                CraftingItemValueSelected.Raise(null);
            }
        }
    }
}
