/*
 * Keeps the size of the player's inventory in line with game settings. Start gets the save
 * manager, the upgrades collection and the settings, then applies the size once.
 * OnUpgradeCollectionChanged applies it again whenever the upgrades collection changes. The size
 * currently comes only from BaseInventorySize.
 */
using UnityEngine;

namespace WELVAZA
{
    public class PlayerStatsManager : MonoBehaviour
    {
        private PlayerSaveManager _saveManager;
        private PermanentCollectableCollection _upgradeCollection;
        private GameSettings _settings;

        /// <summary>
        /// Any inspector value is overwritten by the settings value when Start runs.
        /// </summary>
        public int InventorySize = 10;

        void Start()
        {
            _saveManager = Utils.GetPlayerSaveManager();
            _upgradeCollection = _saveManager.CurrentPlayerSave.Upgrades;

            if (_upgradeCollection == null)
                Debug.LogError("WorldDropCollection not set in WorldDropManager!");

            _settings = PersistentDataManager.Instance.gameSettings;
            OnUpgradeCollectionChanged(_upgradeCollection.Id);
        }

        /// <summary>
        /// Check if any upgrades affect the player's stats
        /// </summary>
        public void OnUpgradeCollectionChanged(string collectionId)
        {
            // Change notifications for other collections are ignored.
            if (collectionId != _upgradeCollection.Id)
                return;

            UpdateInventorySize();
        }

        public void UpdateInventorySize()
        {
            // 1. Reset inventory size
            InventorySize = _settings.BaseInventorySize;

            // 3. Assign new inventory size
            ResourceCollection inventory = _saveManager.CurrentPlayerSave.Inventory;
            // The inventory is padded with null entries up to the size. For example, 6 entries and
            // a size of 10 give four null slots. Entries beyond the size are not removed here.
            inventory.FixedSize = InventorySize;

            while (inventory._itemValues.Count < InventorySize)
            {
                inventory.AddNullValue();
            }
        }

    }
}
