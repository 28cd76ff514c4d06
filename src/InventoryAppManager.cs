/*
 * Opens the inventory detail page for a selected resource item in the app's additional content
 * area. The selection handler starts a coroutine. If content is showing, the coroutine waits for
 * its hide routine and destroys it. For a non-null item it then instantiates the detail prefab,
 * initialises it with the item and the save manager found in Start, and displays it. A null item
 * only closes the current page.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public class InventoryAppManager : BasePhoneAppManager
    {
        public PlayerSaveManager CurrentPlayerSaveManager;
        public GameObject InventoryItemValueDetailPrefab;

        // Start is called before the first frame update
        void Start()
        {
            CurrentPlayerSaveManager = Utils.GetPlayerSaveManager();

            if (CurrentPlayerSaveManager == null)
            {
                Debug.LogError("Could not assign PlayerCollections in InventoryApp!");
            }
        }

        public void InventoryItemValueSelected(ResourceItemValue itemValue)
        {
            StartCoroutine(DisplayItemDetailRoutine(itemValue));
        }

        public IEnumerator DisplayItemDetailRoutine(ResourceItemValue itemValue)
        {
            if (_additionalContentManager.IsDisplayed)
            {
                // The old page stays until its hide routine finishes, and only then is it
                // destroyed.
                yield return _additionalContentManager.HideContentRoutine();
                _additionalContentManager.DestroyContent();
            }

            // If we have an item to display then we should do that
            if (itemValue != null)
            {
                var newItemPage =
                    _additionalContentManager.InstantiateContent(InventoryItemValueDetailPrefab);

                InventoryItemValueDetail detail = newItemPage.GetComponent<InventoryItemValueDetail>();

                // The page is filled before DisplayContent, so it never appears empty.
                detail.Init(itemValue, CurrentPlayerSaveManager);

                _additionalContentManager.DisplayContent();
            }
        }

    }
}
