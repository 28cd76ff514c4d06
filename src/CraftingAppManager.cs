/*
 * Shows the detail page for a selected crafting recipe in the app's additional content area,
 * replacing any page already shown. The selection handler starts a coroutine that waits for the
 * current content to finish hiding and destroys it. Then, for a non-null item, it instantiates the
 * detail prefab, initialises it with the item and the save manager found in Start, and displays
 * it. A null item therefore only closes the open page.
 */
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public class CraftingAppManager : BasePhoneAppManager
    {
        public PlayerSaveManager CurrentPlayerSaveManager;
        public GameObject CraftingItemValueDetailPrefab;

        // Start is called before the first frame update
        void Start()
        {
            CurrentPlayerSaveManager = Utils.GetPlayerSaveManager();

            if (CurrentPlayerSaveManager == null)
            {
                Debug.LogError("Could not assign PlayerCollections in CraftingApp!");
            }
        }

        public void CraftingItemValueSelected(PermanentCollectableItemValue itemValue)
        {
            StartCoroutine(DisplayItemDetailRoutine(itemValue));
        }

        public IEnumerator DisplayItemDetailRoutine(PermanentCollectableItemValue itemValue)
        {
            // The hide routine is awaited before DestroyContent, so the outgoing page is removed
            // only after its hide finishes.
            if (_additionalContentManager.IsDisplayed)
            {
                yield return _additionalContentManager.HideContentRoutine();
                _additionalContentManager.DestroyContent();
            }

            // If we have an item to display then we should do that
            if (itemValue != null)
            {
                var newItemPage =
                    _additionalContentManager.InstantiateContent(CraftingItemValueDetailPrefab);

                CraftingItemValueDetail detail = newItemPage.GetComponent<CraftingItemValueDetail>();

                // Init runs before DisplayContent, so texts and buttons are filled before the page
                // appears.
                detail.Init(itemValue, CurrentPlayerSaveManager);

                _additionalContentManager.DisplayContent();
            }
        }
    }
}
