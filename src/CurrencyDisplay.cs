/*
 * Shows the player's main currency and crafting token amounts in two item display widgets.
 * Enabling the object starts a coroutine that waits one frame and then calls UpdateValues.
 * UpdateValues finds the currency collection in the current player save if none was assigned, then
 * passes that collection's id to OnCollectionChanged. OnCollectionChanged also handles outside
 * change notifications and refreshes the widgets only when the id matches.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class CurrencyDisplay : MonoBehaviour
    {
        public ResourceCollection currencyCollection;
        public ResourceItem MainCurrency, CraftingToken;
        public SimpleItemDisplay MainCurrencyDisplay, CraftinTokenDisplay;

        private void OnEnable()
        {
            StartCoroutine(DelayedUpdate());
        }

        public IEnumerator DelayedUpdate()
        {
            // Resumes on the next frame, so components that set up the save during this frame have
            // done so before the lookup.
            yield return null;

            UpdateValues();
        }

        public void UpdateValues()
        {
            if (currencyCollection == null)
            {
                // Return if player save manager not found (e.g. in Opening Scene)
                PlayerSaveManager playerSaveManager = Utils.GetPlayerSaveManager();
                if (playerSaveManager == null)
                    return;

                // Return if current player save not found (e.g. if game hasn't started yet / player hasn't logged in)
                PlayerGameSave save = playerSaveManager.CurrentPlayerSave;
                if (save == null)
                    return;

                // The found collection is kept, so later calls skip the save lookup.
                currencyCollection = save.Currencies;

                if (currencyCollection == null)
                {
                    Debug.LogError("Could not assign CurrencyCollection in CurrencyDisplay!");
                    return;
                }
            }

            OnCollectionChanged(currencyCollection.Id);
        }

        public void OnCollectionChanged(string collectionId)
        {
            // Ids of other collections are ignored, and so is every call while no collection is
            // set.
            if (currencyCollection != null && currencyCollection.Id == collectionId)
            {
                // Entries that match neither item leave the widgets unchanged. If an item appears
                // twice, its last entry is what stays shown.
                foreach (ResourceItemValue itemValue in currencyCollection.ItemValues)
                {
                    if (itemValue.Item == MainCurrency)
                    {
                        MainCurrencyDisplay.Init(itemValue.Amount.ToString(), MainCurrency);
                    }

                    if (itemValue.Item == CraftingToken)
                    {
                        CraftinTokenDisplay.Init(itemValue.Amount.ToString(), CraftingToken);
                    }
                }
            }
        }
    }
}
