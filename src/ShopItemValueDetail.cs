/*
 * Fills the shop detail page for one resource item and offers buying. Init shows the name,
 * description, amount and icon. It shows the buy button, set up with the transformation, only when
 * the item has a transformation whose source is ShopCurrency. BuyItem raises the buy event with
 * the item and the currency, and Close raises the selection event with null.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;

namespace WELVAZA
{
	public class ShopItemValueDetail : MonoBehaviour
	{
		public ResourceItemValue ItemValue;
		public TextMeshProUGUI ItemNameText;
		public TextMeshProUGUI ItemDescriptionText;
		public TextMeshProUGUI ItemValueAmountText;
		public Image ItemImage;
		public GameEvent ShopItemValueSelected;
		public BuySellButton BuyButtonObject;
		public ResourceItem ShopCurrency;
		public PlayerSaveManager PlayerSaveManager;
		public GameEvent BuyItemEvent;

		public void Init(ResourceItemValue itemValue, PlayerSaveManager collectionsManager)
		{
			PlayerSaveManager = collectionsManager;

			// On a null item the page keeps its prefab state, though the manager is still stored.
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

			if (BuyButtonObject != null)
			{
				// Here the currency is searched for as a source, the reverse of selling on the
				// inventory page, where it is searched for as a target.
				ItemTransformation transform = ItemValue.Item.HasTransformationSource(ShopCurrency);

				if (transform != null)
				{
					BuyButtonObject.gameObject.SetActive(true);
					BuyButtonObject.Init(transform);
				}
				else
				{
					BuyButtonObject.gameObject.SetActive(false);
				}
			}
		}

		public void BuyItem()
		{
			if (BuyItemEvent != null)
			{
                // The same ShopCurrency that enabled the button is passed with the item.
                BuyItemEvent.Raise(ItemValue, ShopCurrency);
            }
		}

		public void Close()
		{
			if(ShopItemValueSelected != null)
			{
				ShopItemValueSelected.Raise(null);
			}
		}
	}
}
