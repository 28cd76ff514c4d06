/*
 * Spawns a short-lived indicator for each acquired item: it pops in at a random horizontal offset,
 * stays, then shrinks and slides down before being destroyed. Its icon comes from the item
 * database, chosen by which save collection the item entered. Live indicators are tracked so
 * OnDisable can stop their tweens and destroy them.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    public class ItemAcquiredIndicator : MonoBehaviour
    {
        public ItemDatabase ItemDatabase;

        /// <summary>
        /// Cached in Start; until then, or if none is found, acquisition events are ignored.
        /// </summary>
        PlayerSaveManager _saveManager;

        public float AppearTime = 0.25f;
        public float StayTime = 0.25f;
        public float DisappearTime = 0.25f;
        public float MaxOffset = 5f;

        List<GameObject> _objects = new List<GameObject>();

        public GameObject ItemAcquiredIndicatorPrefab;
        public Transform ItemAcquiredIndicatorRoot;

        void Start()
        {
            _saveManager = Utils.GetPlayerSaveManager();
        }

        public void OnItemAcquiredEvent(string collectionId, string itemId, int amount)
        {
            if (_saveManager == null) return;

            StartCoroutine(ItemAcquiredIndicatorCoroutine(collectionId, itemId, amount));
        }

        public IEnumerator ItemAcquiredIndicatorCoroutine(string collectionId, string itemId, int amount)
        {
            GameObject itemAcquiredIndicator = Instantiate(ItemAcquiredIndicatorPrefab, ItemAcquiredIndicatorRoot);

            // random offset to side
            itemAcquiredIndicator.GetComponent<RectTransform>().anchoredPosition = new Vector2(UnityEngine.Random.Range(-MaxOffset, MaxOffset), 0);

            var script = itemAcquiredIndicator.GetComponent<ItemAcquiredIndicatorObject>();

            _objects.Add(itemAcquiredIndicator);

            // Inventory and currency items show icon and amount; recipes show only their icon. An
            // id matching none of the three keeps the prefab's defaults.
            if (collectionId == _saveManager.CurrentPlayerSave.Inventory.Id)
            {
                ResourceItem resource = ItemDatabase.GetResourceItem(itemId);
                script.ItemImage.sprite = resource.Icon;
                script.ItemAmountText.text = amount.ToString();
            }

            else if (collectionId == _saveManager.CurrentPlayerSave.Currencies.Id)
            {
                ResourceItem resource = ItemDatabase.GetResourceItem(itemId);
                script.ItemImage.sprite = resource.Icon;
                script.ItemAmountText.text = amount.ToString();
            }

            else if (collectionId == _saveManager.CurrentPlayerSave.CraftingRecipes.Id)
            {
                var recipe = ItemDatabase.GetPermanentCollectableItem(itemId);
                script.ItemImage.sprite = recipe.Icon;
                script.ItemAmountText.gameObject.SetActive(false);
            }

            itemAcquiredIndicator.transform.localScale = Vector3.zero;

            itemAcquiredIndicator.transform.DOScale(Vector3.one, AppearTime);

            // With default times the exit starts 0.5 s after spawning.
            yield return new WaitForSeconds(AppearTime + StayTime);

            // OnDisable may have destroyed the object meanwhile, which Unity's null comparison
            // reports as null.
            if (itemAcquiredIndicator != null)
            {
                itemAcquiredIndicator.transform.DOScale(Vector3.zero, DisappearTime);
                itemAcquiredIndicator.GetComponent<RectTransform>().DOAnchorPosY(-150, DisappearTime);

                // The extra 0.1 s lets the exit tweens finish before destruction.
                yield return new WaitForSeconds(DisappearTime + 0.1f);

                Destroy(itemAcquiredIndicator);

                _objects.Remove(itemAcquiredIndicator);
            }
        }

        private void OnDisable()
        {
            foreach (var item in _objects)
            {
                item.transform.DOKill();
                item.GetComponent<RectTransform>().DOKill();
                Destroy(item);
            }

            _objects.Clear();
        }
    }
}
