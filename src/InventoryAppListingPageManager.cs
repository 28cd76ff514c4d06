/*
 * Builds the inventory grid from the current player save's inventory, one listing prefab per
 * resource item value. It rebuilds on Start and again every time the page is enabled.
 * OnCollectionChange raises the selection event with null, then rebuilds only for the inventory's
 * own id. ResetCollection destroys the listings it spawned before spawning fresh ones.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WELVAZA
{
	public class InventoryAppListingPageManager : BasePhoneAppPageManager
	{
		public GameEvent InventoryItemValueSelectedEvent;
		public ResourceCollection collection;
		public GameObject ListingItemPrefab;
		public List<GameObject> ListingItems;
		// Start is called before the first frame update
		void Start()
		{
			PlayerSaveManager playerCollectionManager = Utils.GetPlayerSaveManager();
			collection = playerCollectionManager?.CurrentPlayerSave?.Inventory;

			if (collection == null)
			{
				Debug.LogError("Could not assign InventoryCollection in InventoryApp!");
			}

			if (collection == null)
			{
				Debug.LogError("Could not assign InventoryCollection in InventoryApp!");
			}

			ResetCollection();
		}

		private void OnEnable()
		{
			// Rebuilding on enable refreshes the grid each time the page is shown again. On the
			// first activation this runs before Start, while collection may still be unset, and
			// then builds nothing.
			ResetCollection();
		}

        public void OnCollectionChange(string collectionId)
		{
			if (InventoryItemValueSelectedEvent != null)
			{
                InventoryItemValueSelectedEvent.Raise(null);
			}

			// A null collection gives a null id here, so only ids of the held inventory pass.
			if (collection?.Id != collectionId)
			{
				return;
			}

			int collectionCount = collection.ItemValues.Count;
			int listingCount = ListingItems.Count;

			ResetCollection();
		}

		public void ResetCollection()
		{
			if (ListingItems != null)
			{
				foreach (GameObject oldItem in ListingItems)
				{
					Destroy(oldItem);
				}
				ListingItems.Clear();
			}

			ListingItems = new List<GameObject>();

			if (collection == null)
			{
				return;
			}

			foreach (ResourceItemValue itemValue in collection.ItemValues)
			{
				var newItemContainer =
					GameObject.Instantiate(ListingItemPrefab, transform);

				ListingItems.Add(newItemContainer);

				InventoryListingItem listingItem =
					newItemContainer.GetComponent<InventoryListingItem>();

				listingItem.ItemValue = itemValue;
				// Passing the item's own id makes OnChange fill the slot instead of returning
				// early.
				listingItem.OnChange(itemValue?.Id);
			}
		}
	}
}
