/*
 * Groups the player's save-state collections. Global ones cover energy, inventory, currencies,
 * shop stock and crafting recipes. There is also one PlayerLevelSave per scene holding that
 * scene's world drops, world nodes and placeables. A level save is either created empty for a
 * scene name or rebuilt from saved data.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/PlayerCollections")]
    public class PlayerCollections : ScriptableObject
    {
        public ActionEnergy Energy;
        public ResourceCollection Inventory;
        public ResourceCollection Currencies;

        public ResourceCollection PhoneShop;
        public PermanentCollectableCollection CraftingRecipes;

        public PlayerLevelSave[] LevelCollections;
    }

    [CreateAssetMenu(menuName = "WELVAZA/Collection/PlayerLevelSave")]
    public class PlayerLevelSave : ScriptableObject
    {
        public string Scene;
        public WorldDropCollection WorldDrops;
        public WorldNodeCollection WorldNodes;
        public PlaceableCollection Placeables;

        /// <summary>
        /// Names the asset after the scene and gives it three new, empty collections.
        /// </summary>
        public void Init(string scene)
        {
            name = scene;
            Scene = scene;
            // These collections are ScriptableObjects created with CreateInstance.
            WorldDrops = ScriptableObject.CreateInstance<WorldDropCollection>();
            WorldNodes = ScriptableObject.CreateInstance<WorldNodeCollection>();
            Placeables = ScriptableObject.CreateInstance<PlaceableCollection>();
        }

        /// <summary>
        /// Rebuilds each of the three collections from its saved data through
        /// GameSaveDataUtilities, resolving items against the given database. The asset is again
        /// named after the saved scene.
        /// </summary>
        public void Init(PlayerLevelSaveData data, ItemDatabase itemDatabase)
        {
            name = data.Scene;
            Scene = data.Scene;
            WorldDrops = GameSaveDataUtilities.DataToWorldDropCollection(data.WorldDropData, itemDatabase);
            WorldNodes = GameSaveDataUtilities.DataToWorldNodeCollection(data.WorldNodeData, itemDatabase);
            Placeables = GameSaveDataUtilities.DataToPlaceableCollection(data.Placeables, itemDatabase);
        }
    }
}
