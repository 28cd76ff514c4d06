/*
 * Serializable save entry for one resource node, holding one timestamp per spawn slot. A slot is
 * available once its last use is more than RespawnTime seconds ago. CanInteract asks whether any
 * slot is available, and OnInteract stamps the first available slot with the current time.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    [Serializable]
    public class WorldNodeItemValue : IdentifiableObject, IItemValue
    {
        [SerializeField]
        private WorldNodeItem _item;
        public WorldNodeItem Item
        {
            get => _item;
            set => _item = value;
        }
        
        IItem IItemValue.Item => _item;

        /// <summary>
        /// One entry per spawn. An unused slot holds the default DateTime value, the minimum, which
        /// always counts as expired.
        /// </summary>
        public DateTime[] InteractedOnDateTime;
        private int _amountDummy = 1;
        int IItemValue.Amount
        {
            get => 1;
            set => _amountDummy = value;
        }

        public WorldNodeItemValue(WorldNodeItem item)
        {
            _item = item;
        }
        
        // Constructor for Adding a node to the collection during gameplay
        public WorldNodeItemValue(WorldResourceNode nodeComponent)
        {
            _id = nodeComponent.Id;
            _item = nodeComponent.Item;
        }

        /// <summary>
        /// Restores the id and timestamps from save data. The array is kept as loaded and is
        /// replaced on first use if its length no longer matches amountOfSpawns.
        /// </summary>
        public WorldNodeItemValue(WorldNodeItemValueData itemValueData, ItemDatabase itemDatabase)
        {
            _id = itemValueData.Id;
            _item = itemDatabase.GetWorldNodeItem(itemValueData.ItemId);
            InteractedOnDateTime = itemValueData.InteractedOnDateTime;
        }

        public bool CanInteract()
        {
            return GetFirstAvailableIndex() > -1;
        }
        
        public void OnInteract()
        {
            int index = GetFirstAvailableIndex();
            // An index of -1 means every slot is still respawning, so nothing is recorded.
            if (index >= 0 && index <= InteractedOnDateTime.Length - 1)
                InteractedOnDateTime[index] = DateTime.Now;
        }
        
        /// <summary>
        /// Returns the lowest available slot index, or -1. A missing array, or one whose length
        /// differs from amountOfSpawns, is replaced, which makes every slot available again.
        /// </summary>
        public int GetFirstAvailableIndex()
        {
            // initialize InteractedOnDateTime array if it does not exist / has wrong length
            // cannot be done in constructor since parameterless constructor is needed to write data to json
            if(InteractedOnDateTime == null || InteractedOnDateTime.Length != Item.amountOfSpawns)
                InteractedOnDateTime = new DateTime[Item.amountOfSpawns];

            for (int i = 0; i < InteractedOnDateTime.Length; i++)
            {
                var dateTime = InteractedOnDateTime[i];
                // With a RespawnTime of 30, a slot used 20 seconds ago is still busy and one used
                // 31 seconds ago is available. Both sides use local time, as stored by OnInteract.
                if (dateTime.AddSeconds(Item.RespawnTime) < DateTime.Now)
                {
                    return i;
                }
            }
            
            return -1;
        }
    }
}
