/*
 * Converts the game's runtime ScriptableObject collections to and from plain serializable data
 * classes, and makes copies of the runtime collections. Each DataTo method creates a fresh
 * instance through ScriptableObject.CreateInstance and hands it the data plus the ItemDatabase
 * through its Init. Each Clone method builds a fresh instance with a new list, calls UpdateId on
 * it and then rebuilds every entry from selected fields of the source entry. The data classes'
 * constructors go the other way, copying the collection Id and, for each entry, its Id, item name,
 * item Id and any position, amount or timestamps. NewLevelSave reads the level templates from
 * PersistentDataManager.Instance.gameSettings and falls back to an empty level save for scenes
 * without one.
 */
using System;
using System.Collections.Generic;

namespace WELVAZA
{
    public static class GameSaveDataUtilities
    {
        /// <summary>
        /// ScriptableObjects are created through CreateInstance rather than new, so every DataTo
        /// method creates the instance first and then fills it through the type's own Init.
        /// </summary>
        public static ActionEnergy DataToActionEnergy(ActionEnergyData data)
        {
            ActionEnergy energy = UnityEngine.ScriptableObject.CreateInstance<ActionEnergy>();
            energy.Init(data);
            return energy;
        }
        
        /// <summary>
        /// Copies just CurrentEnergy and MaxEnergy onto a new ActionEnergy instance; nothing else
        /// from the source is carried across.
        /// </summary>
        public static ActionEnergy CloneActionEnergy(ActionEnergy energy)
        {
            ActionEnergy energyClone = UnityEngine.ScriptableObject.CreateInstance<ActionEnergy>();
            energyClone.CurrentEnergy = energy.CurrentEnergy;
            energyClone.MaxEnergy = energy.MaxEnergy;
            return energyClone;
        }
        
        public static ResourceCollection DataToResourceCollection(ResourceCollectionData data, ItemDatabase itemDatabase)
        {
            ResourceCollection resourceCollection = UnityEngine.ScriptableObject.CreateInstance<ResourceCollection>();
            resourceCollection.Init(data, itemDatabase);
            return resourceCollection;
        }
        
        /// <summary>
        /// Entries are rebuilt from Item, Amount and FixedItem. Null slots are kept as null at the
        /// same index rather than skipped, so a source [A x3, null, B x1] clones to three slots
        /// with the null still second, and ResourceItemValueData later writes that slot as an empty
        /// entry.
        /// </summary>
        public static ResourceCollection CloneResourceCollection(ResourceCollection collection)
        {
            ResourceCollection resourceCollectionClone = UnityEngine.ScriptableObject.CreateInstance<ResourceCollection>();
            resourceCollectionClone._itemValues = new List<ResourceItemValue>();
            // Called after the new list is assigned and before any entries are added; the same
            // order is used by every Clone method here.
            resourceCollectionClone.UpdateId();
            
            foreach (var itemValue in collection.ItemValues)
            {
                if (itemValue == null)
                {
                    resourceCollectionClone._itemValues.Add(null);
                }
                else
                {
                    resourceCollectionClone._itemValues.Add(new ResourceItemValue(itemValue.Item, itemValue.Amount, itemValue.FixedItem));
                }
            }
            return resourceCollectionClone;
        }

        public static PermanentCollectableCollection DataToPermanentCollectableCollection(PermanentCollectableCollectionData data, ItemDatabase itemDatabase)
        {
            PermanentCollectableCollection permanentCollectableCollection = UnityEngine.ScriptableObject.CreateInstance<PermanentCollectableCollection>();
            permanentCollectableCollection.Init(data, itemDatabase);
            return permanentCollectableCollection;
        }
        
        /// <summary>
        /// Each entry is rebuilt from its Item with the literal 1 as the second constructor
        /// argument; nothing else on the source entry is read.
        /// </summary>
        public static PermanentCollectableCollection ClonePermanentCollectableCollection(PermanentCollectableCollection collection)
        {
            PermanentCollectableCollection permanentCollectableCollectionClone = UnityEngine.ScriptableObject.CreateInstance<PermanentCollectableCollection>();
            permanentCollectableCollectionClone._itemValues = new List<PermanentCollectableItemValue>();
            permanentCollectableCollectionClone.UpdateId();
            foreach (var itemValue in collection.ItemValues)
            {
                permanentCollectableCollectionClone._itemValues.Add(new PermanentCollectableItemValue(itemValue.Item, 1));
            }
            return permanentCollectableCollectionClone;
        }

        public static WorldDropCollection DataToWorldDropCollection(WorldDropCollectionData data, ItemDatabase itemDatabase)
        {
            WorldDropCollection worldDropCollection = UnityEngine.ScriptableObject.CreateInstance<WorldDropCollection>();
            worldDropCollection.Init(data, itemDatabase);
            return worldDropCollection;
        }
        
        /// <summary>
        /// Each world drop is rebuilt from its Item and Position only.
        /// </summary>
        public static WorldDropCollection CloneWorldDropCollection(WorldDropCollection collection)
        {
            WorldDropCollection worldDropCollectionClone = UnityEngine.ScriptableObject.CreateInstance<WorldDropCollection>();
            worldDropCollectionClone._itemValues = new List<WorldDropItemValue>();
            worldDropCollectionClone.UpdateId();
            foreach (var itemValue in collection.ItemValues)
            {
                worldDropCollectionClone._itemValues.Add(new WorldDropItemValue(itemValue.Item, itemValue.Position));
            }
            return worldDropCollectionClone;
        }

        public static WorldNodeCollection DataToWorldNodeCollection(WorldNodeCollectionData data, ItemDatabase itemDatabase)
        {
            WorldNodeCollection worldNodeCollection = UnityEngine.ScriptableObject.CreateInstance<WorldNodeCollection>();
            worldNodeCollection.Init(data, itemDatabase);
            return worldNodeCollection;
        }
        
        /// <summary>
        /// Each world node is rebuilt from its Item alone; InteractedOnDateTime and any other
        /// per-entry state on the source are not passed to the new entry.
        /// </summary>
        public static WorldNodeCollection CloneWorldNodeCollection(WorldNodeCollection collection)
        {
            WorldNodeCollection worldNodeCollectionClone = UnityEngine.ScriptableObject.CreateInstance<WorldNodeCollection>();
            worldNodeCollectionClone._itemValues = new List<WorldNodeItemValue>();
            worldNodeCollectionClone.UpdateId();
            foreach (var itemValue in collection.ItemValues)
            {
                worldNodeCollectionClone._itemValues.Add(new WorldNodeItemValue(itemValue.Item));
            }
            return worldNodeCollectionClone;
        }
        
        public static PlaceableCollection DataToPlaceableCollection(PlaceableCollectionData data, ItemDatabase itemDatabase)
        {
            PlaceableCollection placeableCollection = UnityEngine.ScriptableObject.CreateInstance<PlaceableCollection>();
            placeableCollection.Init(data, itemDatabase);
            return placeableCollection;
        }
        
        public static PlaceableCollection ClonePlaceableCollection(PlaceableCollection collection)
        {
            PlaceableCollection placeableCollection = UnityEngine.ScriptableObject.CreateInstance<PlaceableCollection>();
            placeableCollection._itemValues = new List<PlaceableItemValue>();
            placeableCollection.UpdateId();
            foreach (var itemValue in collection.ItemValues)
            {
                // Each placeable keeps both its item and its world position.
                placeableCollection._itemValues.Add(new PlaceableItemValue(itemValue.Item) { Position = itemValue.Position });
            }
            return placeableCollection;
        }
        
        public static QuestCollection DataToQuestCollection(QuestCollectionData data, ItemDatabase itemDatabase)
        {
            QuestCollection questCollection = UnityEngine.ScriptableObject.CreateInstance<QuestCollection>();
            questCollection.Init(data, itemDatabase);
            return questCollection;
        }
        
        /// <summary>
        /// Quest entries are rebuilt from Quest with the literal 1, as with permanent collectables;
        /// CompletionDateTimes on the source is not passed on.
        /// </summary>
        public static QuestCollection CloneQuestCollection(QuestCollection collection)
        {
            QuestCollection questCollection = UnityEngine.ScriptableObject.CreateInstance<QuestCollection>();
            questCollection.QuestValues = new List<QuestValue>();
            questCollection.UpdateId();
            foreach (var itemValue in collection.QuestValues)
            {
                questCollection.QuestValues.Add(new QuestValue(itemValue.Quest, 1));
            }
            return questCollection;
        }

        /// <summary>
        /// Copies Scene and clones the three per-level collections through the clone methods above,
        /// so the result shares no collection instances with levelSave.
        /// </summary>
        public static PlayerLevelSave CloneLevelSave(PlayerLevelSave levelSave)
        {
            PlayerLevelSave levelSaveClone = UnityEngine.ScriptableObject.CreateInstance<PlayerLevelSave>();
            levelSaveClone.Scene = levelSave.Scene;
            levelSaveClone.WorldDrops = CloneWorldDropCollection(levelSave.WorldDrops);
            levelSaveClone.WorldNodes = CloneWorldNodeCollection(levelSave.WorldNodes);
            levelSaveClone.Placeables = ClonePlaceableCollection(levelSave.Placeables);
            return levelSaveClone;
        }
        
        public static PlayerLevelSave DataToLevelSave(PlayerLevelSaveData levelSaveData, ItemDatabase itemDatabase)
        {
            PlayerLevelSave playerLevelSave = UnityEngine.ScriptableObject.CreateInstance<PlayerLevelSave>();
            playerLevelSave.Init(levelSaveData, itemDatabase);
            return playerLevelSave;
        }
        
        /// <summary>
        /// Returns a clone of the first template whose Scene equals scene, so the template asset
        /// itself is never handed out for editing. With no match, an empty level save is created
        /// and initialised with just the scene name.
        /// </summary>
        public static PlayerLevelSave NewLevelSave(string scene)
        {
            var levelSaveTemplates = PersistentDataManager.Instance.gameSettings.LevelSaveTemplates;
            foreach (var levelSave in levelSaveTemplates)
            {
                if (levelSave.Scene == scene)
                {
                    return CloneLevelSave(levelSave);
                }
            }
            var playerLevelSave = UnityEngine.ScriptableObject.CreateInstance<PlayerLevelSave>();
            playerLevelSave.Init(scene);
            return playerLevelSave;
        }
    }
    
    [Serializable]
    public class ActionEnergyData
    {
        public float CurrentEnergy;
        /// <summary>
        /// A fresh ActionEnergyData, such as the one PlayerGameSave.Init creates for a missing
        /// section, starts at 0 current and 100 max energy.
        /// </summary>
        public float MaxEnergy = 100;
        
        public ActionEnergyData()
        {
        }
        
        public ActionEnergyData(ActionEnergy energy)
        {
            CurrentEnergy = energy.CurrentEnergy;
            MaxEnergy = energy.MaxEnergy;
        }
    }

    [Serializable]
    public class PermanentCollectableCollectionData
    {
        /// <summary>
        /// Filled eagerly by the parameterless constructor and otherwise taken from the source
        /// collection; the getter only generates a GUID if _id is still null.
        /// </summary>
        private string _id = null;
        public string Id
        {
            get
            {
                if (_id == null)
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
        
        public List<PermanentCollectableItemValueData> _itemValues = new();

        public PermanentCollectableCollectionData()
        {
            _id = Guid.NewGuid().ToString();
        }
        
        public PermanentCollectableCollectionData(PermanentCollectableCollection collection)
        {
            _id = collection.Id;
            _itemValues = new List<PermanentCollectableItemValueData>();
            foreach (var itemValue in collection.ItemValues)
            {
                // One data entry per source entry, in the same order, so indexes line up between
                // the runtime and saved forms.
                _itemValues.Add(new PermanentCollectableItemValueData(itemValue));
            }
        }
    }

    [Serializable]
    public class PermanentCollectableItemValueData
    {
        public string Id = "";
        public string Name = "";
        public string ItemId;
        
        public PermanentCollectableItemValueData()
        {
        }
        
        public PermanentCollectableItemValueData(PermanentCollectableItemValue itemValue)
        {
            Id = itemValue.Id;
            Name = itemValue.Item.name;
            // ReSharper disable once Unity.NoNullPropagation
            ItemId = itemValue?.Item.Id;
        }
    }

    [Serializable]
    public class PlaceableCollectionData
    {
        /// <summary>
        /// Unlike the permanent collectable, quest and resource data types, the parameterless
        /// constructor here leaves _id null, so a GUID is generated on the first read of Id.
        /// </summary>
        private string _id = null;
        public string Id
        {
            get
            {
                if (_id == null)
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
        
        public List<PlaceableItemValueData> _itemValues = new();

        public PlaceableCollectionData()
        {
        }
        
        public PlaceableCollectionData(PlaceableCollection collection)
        {
            _id = collection.Id;
            _itemValues = new List<PlaceableItemValueData>();
            foreach (var itemValue in collection.ItemValues)
            {
                _itemValues.Add(new PlaceableItemValueData(itemValue));
            }
        }
    }

    [Serializable]
    public class PlaceableItemValueData
    {
        public string Id = "";
        public string Name = "";
        public string ItemId = "";
        public UnityEngine.Vector3 Position;
        
        public PlaceableItemValueData()
        {
        }
        
        public PlaceableItemValueData(PlaceableItemValue itemValue)
        {
            Id = itemValue.Id;
            Name = itemValue.Item.name;
            // ReSharper disable once Unity.NoNullPropagation
            ItemId = itemValue?.Item.Id;
            // Position is stored in full, so a loaded placeable can be put back at the same world
            // location.
            Position = itemValue.Position;
        }
    }
    
    [Serializable]
    public class QuestCollectionData : IIdentifiable
    {
        private string _id = null;
        public string Id
        {
            get
            {
                if (_id == null)
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
        
        [UnityEngine.SerializeField]
        public List<QuestValueData> _questValues = new List<QuestValueData>();

        public QuestCollectionData()
        {
            _id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Takes the runtime collection's Id so the saved and runtime forms keep the same identity,
        /// then converts each QuestValue in order.
        /// </summary>
        public QuestCollectionData(QuestCollection questCollection)
        {
            _id = questCollection.Id;
            _questValues = new List<QuestValueData>();
            foreach (var itemValue in questCollection.QuestValues)
            {
                _questValues.Add(new QuestValueData(itemValue));
            }
        }
    }
    
    [Serializable]
    public class QuestValueData
    {
        public string Id = "";
        public string Name = "";
        public string QuestId;
        public int Amount;
        [UnityEngine.SerializeField]
        public List<DateTime> CompletionDateTimes = new List<DateTime>();
        
        public QuestValueData()
        {
        }
        
        /// <summary>
        /// Name comes from questValue.Quest while QuestId comes from questValue.Item; Amount and
        /// the completion timestamps are copied from the same entry.
        /// </summary>
        public QuestValueData(QuestValue questValue)
        {
            Id = questValue.Id;
            Name = questValue.Quest.name;
            QuestId = questValue.Item.Id;
            Amount = questValue.Amount;
            CompletionDateTimes = questValue.CompletionDateTimes;
        }
    }
    
    [Serializable]
    public class ResourceCollectionData : IIdentifiable
    {
        private string _id = null;
        public string Id
        {
            get
            {
                if (_id == null)
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
        public List<ResourceItemValueData> _itemValues = new List<ResourceItemValueData>();
        /// <summary>
        /// A default of -1 applies to a fresh instance; the constructor below overwrites it with
        /// the runtime collection's FixedSize.
        /// </summary>
        public int FixedSize = -1;

        public ResourceCollectionData()
        {
            _id = Guid.NewGuid().ToString();
        }
        
        /// <summary>
        /// Every entry is converted in order, including null slots, which keeps the saved list the
        /// same length as ItemValues.
        /// </summary>
        public ResourceCollectionData(ResourceCollection resourceCollection)
        {
            _id = resourceCollection.Id;
            _itemValues = new List<ResourceItemValueData>();
            FixedSize = resourceCollection.FixedSize;
            
            foreach (var itemValue in resourceCollection.ItemValues)
            {
                _itemValues.Add(new ResourceItemValueData(itemValue));
            }
        }
    }

    [Serializable]
    public class ResourceItemValueData
    {
        public string Id = "";
        public string Name = "";
        public bool FixedItem;
        public string ItemId;
        public int Amount;
        
        public ResourceItemValueData()
        {
        }

        /// <summary>
        /// A null entry or one without an Item becomes an empty placeholder with ItemId "" and
        /// Amount 0 rather than being dropped, so a slot list with gaps is saved with the same slot
        /// positions.
        /// </summary>
        public ResourceItemValueData(ResourceItemValue itemValue)
        {
            // ReSharper disable once Unity.NoNullPropagation
            if (itemValue?.Item == null)
            {
                Id = "";
                Name = "";
                FixedItem = false;
                ItemId = "";
                Amount = 0;
            }
            else
            {
                Id = itemValue.Id;
                Name = itemValue.Item.name;
                FixedItem = itemValue.FixedItem;
                ItemId = itemValue.Item.Id;
                Amount = itemValue.Amount;
            }
        }
    }

    [Serializable]
    public class WorldDropCollectionData
    {
        private string _id = null;
        public string Id
        {
            get
            {
                if (_id == null)
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
        
        public List<WorldDropItemValueData> _itemValues = new();

        /// <summary>
        /// Parameterless construction leaves _id null and _itemValues empty; Id then gets a GUID
        /// when first read.
        /// </summary>
        public WorldDropCollectionData()
        {
        }
        
        public WorldDropCollectionData(WorldDropCollection collection)
        {
            _id = collection.Id;
            _itemValues = new List<WorldDropItemValueData>();
            foreach (var itemValue in collection.ItemValues)
            {
                _itemValues.Add(new WorldDropItemValueData(itemValue));
            }
        }
    }

    [Serializable]
    public class WorldDropItemValueData
    {
        public string Id = "";
        public string Name = "";
        public string ItemId = "";
        public UnityEngine.Vector3 Position;
        
        public WorldDropItemValueData()
        {
        }
        
        public WorldDropItemValueData(WorldDropItemValue itemValue)
        {
            Id = itemValue.Id;
            Name = itemValue.Item.name;
            // ReSharper disable once Unity.NoNullPropagation
            ItemId = itemValue?.Item.Id;
            Position = itemValue.Position;
        }
    }

    [Serializable]
    public class WorldNodeCollectionData
    {
        private string _id = null;
        public string Id
        {
            get
            {
                if (_id == null)
                {
                    _id = Guid.NewGuid().ToString();
                }
                return _id;
            }
        }
        
        public List<WorldNodeItemValueData> _itemValues = new();

        public WorldNodeCollectionData()
        {
        }
        
        /// <summary>
        /// Copies the collection Id and converts every world node in order.
        /// </summary>
        public WorldNodeCollectionData(WorldNodeCollection collection)
        {
            _id = collection.Id;
            _itemValues = new List<WorldNodeItemValueData>();
            foreach (var itemValue in collection.ItemValues)
            {
                _itemValues.Add(new WorldNodeItemValueData(itemValue));
            }
        }
    }
    
    [Serializable]
    public class WorldNodeItemValueData
    {
        public string Id = "";
        public string Name = "";
        public string ItemId = "";
        public DateTime[] InteractedOnDateTime;
        
        public WorldNodeItemValueData()
        {
        }
        
        /// <summary>
        /// Item is checked for null, so a node without an item is saved with empty Name and ItemId
        /// instead of failing; InteractedOnDateTime is assigned from the entry as it stands.
        /// </summary>
        public WorldNodeItemValueData(WorldNodeItemValue itemValue)
        {
            Id = itemValue.Id;
            Name = itemValue.Item != null ? itemValue.Item.name : "";
            ItemId = itemValue.Item != null ? itemValue.Item.Id : "";
            InteractedOnDateTime = itemValue.InteractedOnDateTime;
        }
    }
}
