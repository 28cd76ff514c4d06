/*
 * Opens the shop detail page for a selected resource item in the app's additional content area. A
 * coroutine first waits for any shown content to hide and destroys it. Then, for a non-null item,
 * it instantiates the detail prefab, initialises it with the item and the save manager found in
 * Start, and displays it. A null item only closes the current page.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public class ShopAppManager : BasePhoneAppManager
    {
        public GameObject ShopItemValueDetailPrefab;
        public PlayerSaveManager CurrentPlayerSaveManager;

        // Start is called before the first frame update
        void Start()
        {
            CurrentPlayerSaveManager = Utils.GetPlayerSaveManager();

            if (CurrentPlayerSaveManager == null)
            {
                Debug.LogError("Could not assign PlayerCollections in ShopApp!");
            }
        }

        public void ShopItemValueSelected(ResourceItemValue itemValue)
        {
            StartCoroutine(DisplayItemDetailRoutine(itemValue));
        }

        public IEnumerator DisplayItemDetailRoutine(ResourceItemValue itemValue)
        {
            if (_additionalContentManager.IsDisplayed)
            {
                // The outgoing page is destroyed only after its hide routine completes.
                yield return _additionalContentManager.HideContentRoutine();
                _additionalContentManager.DestroyContent();
            }

            // If we have an item to display then we should do that
            if (itemValue != null)
            {
                var newItemPage =
                    _additionalContentManager.InstantiateContent(ShopItemValueDetailPrefab);

                ShopItemValueDetail detail = newItemPage.GetComponent<ShopItemValueDetail>();

                // Init runs before DisplayContent, so the page is filled before it appears.
                detail.Init(itemValue, CurrentPlayerSaveManager);

                _additionalContentManager.DisplayContent();
            }
        }
    }
}
