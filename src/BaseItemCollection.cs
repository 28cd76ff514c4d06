/*
 * Base for item collection assets. On Awake it fills in a missing change event and item database
 * from Resources, and BroadcastChange raises that event with the collection's id. Its ItemValues
 * property yields a new empty list on each read, and all four of its item amount methods return
 * false. The subclass shown declares its own versions of these members with new.
 */
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA {
    public abstract class BaseItemCollection : IdentifiableScriptableObject, IItemCollection
    {
        public ItemDatabase ItemDatabase;
        public GameEvent CollectionChanged;

        public List<IItemValue> ItemValues => new List<IItemValue>();

        public void BroadcastChange() {
            if (CollectionChanged == null) {
                Debug.LogError("No CollectionChange Event set!");
                return;
            }

            // Listeners receive this collection's _id, which tells them which collection changed.
            CollectionChanged.Raise(_id);
        }

        public bool CanCreateItemAmounts(TransformationItemAmount[] itemAmounts) {
            return false;
        }

        public bool CreateItemAmounts(TransformationItemAmount[] itemAmounts) {
            return false;
        }

        public bool DeleteItemAmounts(TransformationItemAmount[] itemAmounts) {
            return false;
        }

        public bool HasRequiredItemAmounts(TransformationItemAmount[] itemAmounts) {
            return false;
        }

        /// <summary>
        /// The order matters: if the event asset cannot be loaded, the method returns before the
        /// item database fallback runs, and ItemDatabase stays null as well.
        /// </summary>
        private void Awake() {
            if (CollectionChanged == null) {
                var collectionChangedEvent = Resources.Load<GameEvent>("CollectionChanged");
                if (collectionChangedEvent == null) {
                    Debug.LogError("CollectionChangedEvent not in Resources. Can't load!");
                    return;
                }
                CollectionChanged = collectionChangedEvent;
            }

            if (ItemDatabase == null) {
                // The database comes from whichever settings the GameSettingsSelector asset
                // currently has selected.
                var gameSettingsSelector = Resources.Load<GameSettingsSelector>("GameSettingsSelector");
                if (gameSettingsSelector == null) {
                    Debug.LogError("GameSettingsSelector not configured properly! There needs to be a GameSettingsSelector in Resources folder named GameSettingsSelector. Aborting.");
                    return;
                }
                ItemDatabase = gameSettingsSelector.SelectedGameSettings.ItemDatabase;
            }
        }
    }
}
