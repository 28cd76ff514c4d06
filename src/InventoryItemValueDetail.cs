/*
 * Fills the inventory detail page for one resource item and turns its action buttons on or off by
 * what the item can be transformed into. Init shows the name, description, amount and icon. It
 * enables selling only when a transformation targets MainCurrency. It shows the drop, decorate and
 * learn buttons for transformations targeting the WorldDropItem, PlaceableItem and
 * PermanentCollectableItem types. Each action method raises its own event with the stored item,
 * and Close raises the selection event with null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace WELVAZA
{
	public class InventoryItemValueDetail : MonoBehaviour
	{
		public ResourceItemValue ItemValue;
		public TextMeshProUGUI ItemNameText;
		public TextMeshProUGUI ItemDescriptionText;
		public TextMeshProUGUI ItemValueAmountText;
		public Image ItemImage;
		public GameEvent InventoryItemValueSelected;
		public BuySellButton SellObject;
		public GameObject DropObject;
		public GameObject LearnObject;
		public GameObject DecorateObject;
		public ResourceItem MainCurrency;
		public GameEvent DropItemEvent;
		public GameEvent SellItemEvent;
		public GameEvent PlaceDecorationEvent;
		public GameEvent LearnRecipeEvent;
		public PlayerSaveManager PlayerSaveManager;

		public void Init(ResourceItemValue itemValue, PlayerSaveManager playerSaveManager)
		{
			PlayerSaveManager = playerSaveManager;

			// On a null item every text and button keeps its prefab state.
			if (itemValue == null)
			{
				return;
			}

			ItemValue = itemValue;

			if (ItemNameText != null)
			{
				ItemNameText.text = itemValue.Item.DisplayName;
			}

			if (ItemDescriptionText != null)
			{
				ItemDescriptionText.text = itemValue.Item.FlavorText;
			}


			if (ItemValueAmountText != null)
			{
				ItemValueAmountText.text = itemValue.Amount.ToString();
			}

			if (ItemImage != null)
			{
				ItemImage.sprite = ItemValue.Item.Icon;
			}

			if (SellObject != null)
			{
				// This local named transform hides the component's transform property inside this
				// block.
				ItemTransformation transform = ItemValue.Item.HasTransformationTarget(MainCurrency);

				if (transform != null)
				{
					SellObject.gameObject.SetActive(true);
					// The sell button receives the matching transformation, so it works from the
					// same currency conversion that enabled it.
					SellObject.Init(transform);
				}
				else
				{
					SellObject.gameObject.SetActive(false);
				}
			}

			if (DropObject != null)
			{
				ItemTransformation transform =
					ItemValue.Item.HasTransformationTargetType(typeof(WorldDropItem));
				// Each button is shown when its lookup returns a transformation and hidden
				// otherwise.
				DropObject.gameObject.SetActive(transform != null);
			}


			if (DecorateObject != null)
			{
				ItemTransformation transform =
					ItemValue.Item.HasTransformationTargetType(typeof(PlaceableItem));

				DecorateObject.gameObject.SetActive(transform != null);
			}

			if (LearnObject != null)
			{
				ItemTransformation transform =
					ItemValue.Item.HasTransformationTargetType(typeof(PermanentCollectableItem));

				LearnObject.gameObject.SetActive(transform != null);
			}
		}

		public void SellItem()
		{
			if (SellItemEvent != null)
			{
				// The currency passed is the same MainCurrency the sell button was set up with.
				SellItemEvent.Raise(ItemValue, MainCurrency);
			}
		}

		public void DropItem()
		{
			if (DropItemEvent != null)
			{
				DropItemEvent.Raise(ItemValue);
			}
		}

		public void DecorateItem()
		{
			if (PlaceDecorationEvent != null)
			{
				PlaceDecorationEvent.Raise(ItemValue);
			}
		}

		public void LearnRecipe()
		{
			if (LearnRecipeEvent != null)
			{
				LearnRecipeEvent.Raise(ItemValue);
			}
		}

		public void Close()
		{
			if(InventoryItemValueSelected != null)
			{
				InventoryItemValueSelected.Raise(null);
			}
		}
	}
}
