/*
 * Carries out the player's item actions: picking up and dropping world drops, placing and picking
 * up decorations, buying, selling, learning recipes, crafting, and harvesting resource nodes. Each
 * of these actions first checks action energy through HasEnoughEnergy. It then finds the item's
 * transformation and runs it against collections taken from the current player save. After that it
 * logs a message, spends the action's cost, and raises ItemAcquiredEvent and PlayAnimationEvent
 * where used. Update also drains energy on a timer, optionally only while the player is moving.
 * SkipEnergySystem switches off both the checks and all spending.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

namespace WELVAZA
{
    /// <summary>
    /// Expects a ConsoleLogger and an ActionEnergyManager on the same GameObject; Start finds them
    /// with GetComponent and only logs an error when either is missing.
    /// </summary>
    public class PlayerActionManager : MonoBehaviour
    {
        /// <summary>
        /// Optional: when left unassigned, HasRequiredLevel passes every level check.
        /// </summary>
        public RobotExperienceLevelManager RobotExperienceLevelManager;

        private ConsoleLogger _logger;

        private GameObject _player;
        
        /// <summary>
        /// Point where dropped items and placed decorations appear; Start falls back to the player
        /// object itself when it has no PlayerDropObjectLocation child.
        /// </summary>
        private GameObject _playerDropObjectLocation;
        
        private NavMeshAgent _playerAgent;

        private PlayerSaveManager _PlayerSaveManager;

        private PlayerMovement _playerMovement;
        
        /// <summary>
        /// When true, HasEnoughEnergy always returns true, SpendEnergy does nothing, and Update
        /// skips the timed drain.
        /// </summary>
        public bool SkipEnergySystem;

        /// <summary>
        /// Null until Start finds the ActionEnergyManager; every action reads its energy cost from
        /// these settings.
        /// </summary>
        public ActionEnergySettings EnergySettings => _actionEnergyManager?.EnergySettings;
        
        private ActionEnergyManager _actionEnergyManager;

        public GameEvent PlayAnimationEvent;
        
        public GameEvent InsufficientEnergyEvent;
        public GameEvent ItemAcquiredEvent;
        
        /// <summary>
        /// Logged by InsufficientEnergy and by Update when the timed drain leaves energy under 0.1.
        /// </summary>
        private string notEnoughEnergyMessage = "Ei tarpeeksi energiaa!";
        /// <summary>
        /// Seconds left until the next timed charge; it starts at 1, so the first charge comes
        /// after one second of counted time, and afterwards it is reset to the configured interval.
        /// </summary>
        private float _timeSinceEnergyCostTick = 1.0f;
        
        public bool ConstantEnergySpendActive = true;
        /// <summary>
        /// Limits the countdown to frames in which the player's movement vector is longer than 0.1.
        /// </summary>
        public bool ConstantEnergySpendOnlyMovement = true;

        /// <summary>
        /// Currency item and amount taken per craft; when no Item is set, CraftItem skips the token
        /// check.
        /// </summary>
        [SerializeField]
        public TransformationItemAmount CraftingTokenCostAmount;

        /// <summary>
        /// Resolves the player, its movement component, the save manager and the sibling
        /// components, which every action method reads later.
        /// </summary>
        void Start()
        {
            _player = Utils.GetPlayer();
            if (_player == null)
            {
                Debug.LogError("Could not assign Player in PlayerActionManager!");
            }

            // Dropped and placed items spawn at this child's position when it exists.
            var playerDropLocation = _player.GetComponentInChildren<PlayerDropObjectLocation>();
            _playerDropObjectLocation = playerDropLocation != null ? playerDropLocation.gameObject : _player;
                
            _playerMovement = _player.GetComponent<PlayerMovement>();
            if (_playerMovement == null)
            {
                Debug.LogError("Could not assign PlayerMovement in PlayerActionManager!");
            }

            _PlayerSaveManager = Utils.GetPlayerSaveManager();
            if (_PlayerSaveManager == null)
            {
                Debug.LogError("Could not assign PlayerSaveManager in PlayerActionManager!");
            }

            _logger = GetComponent<ConsoleLogger>();
            if (_logger == null)
            {
                Debug.LogError(
                    "Could not assign ConsoleLogger in PlayerActionManager! Make sure the GameObject has a ConsoleLogger component.");
            }

            _actionEnergyManager = GetComponent<ActionEnergyManager>();
            if (_actionEnergyManager == null)
            {
                Debug.LogError(
                    "Could not assign ActionEnergyManager in PlayerActionManager! Make sure the GameObject has a ActionEnergyManager component.");
            }
        }

        public void SetConstantEnergySpendActive(bool active)
        {
            ConstantEnergySpendActive = active;
        }
        
        /// <summary>
        /// The countdown only runs on frames that count (every frame, or only moving frames), but
        /// the below-zero check runs every frame; when it fires, the timer resets to
        /// ConstantEnergyCostInterval and one charge is taken.
        /// </summary>
        public void Update()
        {
            if (!SkipEnergySystem && ConstantEnergySpendActive)
            {
                // With the null-conditional, a missing PlayerMovement turns the comparison into
                // false, so no countdown happens while movement is required.
                if (!ConstantEnergySpendOnlyMovement || (_playerMovement?.MovementVector.magnitude > 0.1f))
                {
                    _timeSinceEnergyCostTick -= Time.deltaTime;
                    
                }
                if(_timeSinceEnergyCostTick < 0)
                {
                    _timeSinceEnergyCostTick = _actionEnergyManager.EnergySettings.ConstantEnergyCostInterval;
                    // Charges the per-interval cost, or the remaining energy when that is smaller,
                    // so energy falls to zero rather than below it; for example, a cost of 2 with
                    // 1.5 left charges 1.5.
                    SpendEnergy(_actionEnergyManager.PlayerActionEnergy.CurrentEnergy > _actionEnergyManager.EnergySettings.ConstantEnergyCostPerInterval ? _actionEnergyManager.EnergySettings.ConstantEnergyCostPerInterval : _actionEnergyManager.PlayerActionEnergy.CurrentEnergy);
                    // While energy stays under 0.1, the message repeats once per interval.
                    if (_actionEnergyManager.PlayerActionEnergy.CurrentEnergy < 0.1f)
                    {
                        Log(notEnoughEnergyMessage);
                    }
                }
            }
        }
        /// <summary>
        /// Delegates to the energy store's CanUseEnergy unless the energy system is skipped.
        /// </summary>
        public bool HasEnoughEnergy(float energy)
        {
            if (SkipEnergySystem) { return true; }
            return _actionEnergyManager.PlayerActionEnergy.CanUseEnergy(energy);
        }

        /// <summary>
        /// Compares the Amount of the level item with the required level; a required level of 3
        /// passes with an amount of 3 or more.
        /// </summary>
        public bool HasRequiredLevel(int level)
        {
            if (RobotExperienceLevelManager == null) { return true; }
            return RobotExperienceLevelManager.GetLevelItemValue().Amount >= level;
        }
        
        /// <summary>
        /// Every deduction is followed by BroadcastChange on the energy manager, so listeners see
        /// each change.
        /// </summary>
        public void SpendEnergy(float energy)
        {
            if (SkipEnergySystem) { return; }
            _actionEnergyManager.PlayerActionEnergy.UseEnergy(energy);
            _actionEnergyManager.BroadcastChange();
        }
        
        /// <summary>
        /// Moves a world drop into the inventory through the item's transformation to ResourceItem.
        /// Energy, the event and the animation follow only when
        /// TransformWorldDropToResourceItemValue returns true. An item without such a
        /// transformation is ignored silently.
        /// </summary>
        public void PickUpWorldDropItem(WorldDropItemValue itemValue)
        {
            if (!HasEnoughEnergy(EnergySettings.PickUpWorldDropItemCost))
            {
                InsufficientEnergy();
                return;
            }
            // Returns the matching transformation or null; every later step here uses its first
            // target item.
            var transformation = itemValue.Item.HasTransformationTargetType(typeof(ResourceItem));
            if (transformation != null)
            {
                if(transformation.TransformWorldDropToResourceItemValue(_PlayerSaveManager.GetCurrentSceneWorldDropCollection(), _PlayerSaveManager.CurrentPlayerSave.Inventory, itemValue))
                {
                    Log(transformation.TargetItems[0].Item.DisplayName + " lisätty reppuun.");
                    if (ItemAcquiredEvent != null)
                    {
                        // The acquired event always reports an amount of 1 for the first target
                        // item.
                        ItemAcquiredEvent.Raise(_PlayerSaveManager.CurrentPlayerSave.Inventory.Id, transformation.TargetItems[0].Item.Id, 1);
                    }
                    SpendEnergy(EnergySettings.PickUpWorldDropItemCost);
                    PlayUsingAnimation();
                }
                else
                {
                    Log(transformation.TargetItems[0].Item.DisplayName + " ei saatu reppuun.");
                }
            }
        }
        
        /// <summary>
        /// Turns an inventory resource into a world drop at the drop point through its
        /// transformation to WorldDropItem; no transformation conditions are checked, and nothing
        /// happens when no transformation exists.
        /// </summary>
        public void DropItem(ResourceItemValue itemValue)
        {
            if (!HasEnoughEnergy(EnergySettings.DropWorldDropItemCost))
            {
                InsufficientEnergy();
                return;
            }
            var transformation = itemValue.Item.HasTransformationTargetType(typeof(WorldDropItem));
            if (transformation != null)
            {
                transformation.TransformToWorldDropCollection(_PlayerSaveManager.CurrentPlayerSave.Inventory, _PlayerSaveManager.GetCurrentSceneWorldDropCollection(), _playerDropObjectLocation.transform.position);
                Log(transformation.SourceItems[0].Item?.DisplayName, " tiputettu!");
                SpendEnergy(EnergySettings.DropWorldDropItemCost);
                PlayUsingAnimation();
            }
        }
        
        /// <summary>
        /// Same pattern as DropItem, but the target type is PlaceableItem and the result goes into
        /// the scene's placeable collection.
        /// </summary>
        public void PlaceDecoration(ResourceItemValue itemValue)
        {
            if (!HasEnoughEnergy(EnergySettings.PlaceDecorationCost))
            {
                InsufficientEnergy();
                return;
            }
            var transformation = itemValue.Item.HasTransformationTargetType(typeof(PlaceableItem));
            if (transformation != null)
            {
                transformation.TransformToPlaceableCollection(_PlayerSaveManager.CurrentPlayerSave.Inventory, _PlayerSaveManager.GetCurrentScenePlaceableCollection(), _playerDropObjectLocation.transform.position);
                Log(transformation.SourceItems[0].Item?.DisplayName, " sisustettu!");
                SpendEnergy(EnergySettings.PlaceDecorationCost);
                PlayUsingAnimation();
            }
        }
        
        /// <summary>
        /// Moves a placed decoration from the scene's placeable collection back into the inventory.
        /// The message is logged before the transform call, and energy and the event follow it
        /// without checking any result.
        /// </summary>
        public void PickUpDecoration(PlaceableItemValue itemValue)
        {
            if (!HasEnoughEnergy(EnergySettings.PickUpDecorationCost))
            {
                InsufficientEnergy();
                return;
            }
            var transformation = itemValue.Item.HasTransformationTargetType(typeof(ResourceItem));
            if (transformation != null)
            {
                Log(transformation.TargetItems[0].Item.DisplayName + " lisätty reppuun.");
                transformation.TransformPlaceableToResourceItemValue(_PlayerSaveManager.GetCurrentScenePlaceableCollection(), _PlayerSaveManager.CurrentPlayerSave.Inventory, itemValue);
                SpendEnergy(EnergySettings.PickUpDecorationCost);
                if (ItemAcquiredEvent != null)
                {
                    ItemAcquiredEvent.Raise(_PlayerSaveManager.CurrentPlayerSave.Inventory.Id, transformation.TargetItems[0].Item.Id, 1);
                }
                PlayUsingAnimation();
            }
        }

        /// <summary>
        /// Finds the transformation whose source is the given currency and turns currency into an
        /// inventory item. The checks run in order: energy, transformation conditions, save data
        /// present, then balance. When any of them fails, the method returns before Transform is
        /// called.
        /// </summary>
        public void BuyItem(ResourceItemValue itemValue, ResourceItem currency)
        {
            if (!HasEnoughEnergy(EnergySettings.BuyItemCost))
            {
                InsufficientEnergy();
                return;
            }

            var transformation = itemValue.Item.HasTransformationSource(currency);
            if (transformation != null)
            {
                // A failed condition logs the transformation's own message and stops before any
                // currency is read.
                if (!transformation.TransformationConditionsSatisfied()) { Log(transformation.GetTransformationConditionNotSatisfiedErrorMessage()); return; }
                var currencyItems = _PlayerSaveManager?.CurrentPlayerSave?.Currencies?.ItemValues;
                if (currencyItems == null) { return; }

                // The price is SourceItems[0].Amount; with a price of 5, a matching balance of 3
                // stops with a message, while 5 or more breaks out and the purchase goes ahead.
                foreach (var itemCurrency in currencyItems)
                {
                    if (itemCurrency.Item.Id == currency.Id)
                    {
                        if (itemCurrency.Amount >= transformation.SourceItems[0].Amount) { break; }
                        Log("Sinulla ei ole " + transformation.SourceItems[0].Amount + " kolikkoa.");
                        return;
                    }
                }
                // The argument order sets the direction: here currencies are the source and the
                // inventory is the target, and SellItem swaps them.
                transformation.Transform(_PlayerSaveManager.CurrentPlayerSave.Currencies, _PlayerSaveManager.CurrentPlayerSave.Inventory);
                Log(transformation.TargetItems[0].Item?.DisplayName, " ostettu ", transformation.SourceItems[0].Amount.ToString(), " kolikolla.");
                
                if (ItemAcquiredEvent != null)
                {
                    ItemAcquiredEvent.Raise(_PlayerSaveManager.CurrentPlayerSave.Inventory.Id, transformation.TargetItems[0].Item.Id, 1);
                }
                
                SpendEnergy(EnergySettings.BuyItemCost);
                PlayUsingAnimation();
            }
        }
        
        /// <summary>
        /// Sells through the transformation whose target is the currency, moving inventory into
        /// currencies, and logs TargetItems[0].Amount as the payout; no balance loop is run here.
        /// </summary>
        public void SellItem(ResourceItemValue itemValue, ResourceItem currency)
        {
            if (!HasEnoughEnergy(EnergySettings.SellItemCost))
            {
                InsufficientEnergy();
                return;
            }
            var transformation = itemValue.Item.HasTransformationTarget(currency);
            if (transformation != null)
            {
                if (!transformation.TransformationConditionsSatisfied()) { Log(transformation.GetTransformationConditionNotSatisfiedErrorMessage()); return; }
                var playerSave = _PlayerSaveManager.CurrentPlayerSave;
                transformation.Transform(playerSave.Inventory, playerSave.Currencies);
                Log(transformation.SourceItems[0].Item?.DisplayName, " myyty ", transformation.TargetItems[0].Amount.ToString(), " kolikolla.");
                SpendEnergy(EnergySettings.SellItemCost);
                PlayUsingAnimation();
            }
        }
        
        /// <summary>
        /// Consumes a recipe item and adds a PermanentCollectableItem to CraftingRecipes. It
        /// refuses when a recipe with the same target Id is already learned, or when
        /// RequiredRobotLevel exceeds Utils.GetRobotLevel for the save; CraftItem instead uses
        /// HasRequiredLevel.
        /// </summary>
        public void LearnCraftingRecipe(ResourceItemValue itemValue)
        {
            if (!HasEnoughEnergy(EnergySettings.LearnCraftingRecipeCost))
            {
                InsufficientEnergy();
                return;
            }
            var transformation = itemValue.Item.HasTransformationTargetType(typeof(PermanentCollectableItem));
            if (transformation != null)
            {
                if (!transformation.TransformationConditionsSatisfied()) { Log(transformation.GetTransformationConditionNotSatisfiedErrorMessage()); return; }
                var recipeValues = _PlayerSaveManager?.CurrentPlayerSave?.CraftingRecipes?.ItemValues;
                if (recipeValues == null) { return; }
                
                foreach (var recipeValue in recipeValues)
                {
                    // Entries with a null Item are skipped before their Id is read.
                    if (recipeValue.Item != null && recipeValue.Item.Id == transformation.TargetItems[0].Item.Id)
                    {
                        Log(transformation.SourceItems[0].Item?.DisplayName + " on jo opittuna.");
                        return;
                    }
                }
                var playerSave = _PlayerSaveManager.CurrentPlayerSave;
                if (transformation.RequiredRobotLevel > Utils.GetRobotLevel(playerSave))
                {
                    Log($"Resepti vaatii tason {transformation.RequiredRobotLevel}.");
                    return;
                }
                transformation.Transform(playerSave.Inventory, playerSave.CraftingRecipes);
                
                Log(transformation.SourceItems[0].Item?.DisplayName, " opittu!");
                
                if (ItemAcquiredEvent != null)
                {
                    // This event reports the recipe collection's Id rather than the inventory's.
                    ItemAcquiredEvent.Raise(_PlayerSaveManager.CurrentPlayerSave.CraftingRecipes.Id, transformation.TargetItems[0].Item.Id, 1);
                }
                
                SpendEnergy(EnergySettings.LearnCraftingRecipeCost);
                PlayUsingAnimation();
            }
        }

        /// <summary>
        /// Returns the amount of the first currency entry whose Item equals
        /// CraftingTokenCostAmount.Item, compared with == rather than by Id, or 0 when none
        /// matches.
        /// </summary>
        public int CurrentCraftingTokenAmount()
        {
            foreach (var itemValue in _PlayerSaveManager.CurrentPlayerSave.Currencies.ItemValues)
            {
                if (itemValue.Item == CraftingTokenCostAmount.Item)
                {
                    return itemValue.Amount;
                }
            }
            return 0;
        }

        /// <summary>
        /// Adds a dialogue reward's target items to the save. No energy is charged and no events
        /// are raised, and a missing or empty reward transform does nothing. For example, targets A
        /// and B, where the player already has a currency entry for A, send A to Currencies and B
        /// to the inventory.
        /// </summary>
        public void DialogueWorldTaskSequenceRewardGained(DialogueWorldTaskSequenceUnitReward reward)
        {
            if (reward.RewardTransform == null || reward.RewardTransform.TargetItems == null || reward.RewardTransform.TargetItems.Length == 0)
            {
                return;
            }
            var currencies = _PlayerSaveManager.CurrentPlayerSave.Currencies;
            var currencyRewards = new List<TransformationItemAmount>();
            var inventoryRewards = new List<TransformationItemAmount>();
            foreach (var targetItem in reward.RewardTransform.TargetItems)
            {
                var isCurrency = false;
                // An item counts as currency only if the player already holds a currency entry for
                // it; an unseen currency item therefore goes to the inventory.
                foreach (var currencyValue in currencies.ItemValues)
                {
                    if (targetItem.Item == currencyValue.Item)
                    {
                        isCurrency = true;
                    }
                }

                if (isCurrency)
                {
                    currencyRewards.Add(targetItem);
                }
                else
                {
                    inventoryRewards.Add(targetItem);
                }
            }
            // Each collection gets one batched CreateItemAmounts call, and only when it has
            // something to add.
            if (currencyRewards.Count > 0)
            {
                currencies.CreateItemAmounts(currencyRewards.ToArray());
            }
            if (inventoryRewards.Count > 0)
            {
                _PlayerSaveManager.CurrentPlayerSave.Inventory.CreateItemAmounts(inventoryRewards.ToArray());
            }
        }
        
        /// <summary>
        /// Crafts a ResourceItem from a learned recipe. The checks run in order: energy,
        /// transformation conditions, robot level, materials, then crafting tokens. Materials are
        /// transformed and the token cost deleted only after every check passes.
        /// </summary>
        public void CraftItem(PermanentCollectableItemValue itemValue)
        {
            if (!HasEnoughEnergy(EnergySettings.CraftItemCost))
            {
                InsufficientEnergy();
                return;
            }

            // The token balance is read up front and compared only after the material check.
            var valmistuspoletit = CurrentCraftingTokenAmount();
            var transformation = itemValue.Item.HasTransformationTargetType(typeof(ResourceItem));
            if (transformation != null)
            {
                if (!transformation.TransformationConditionsSatisfied()) { Log(transformation.GetTransformationConditionNotSatisfiedErrorMessage()); return; }
                if (!HasRequiredLevel(transformation.RequiredRobotLevel))
                {
                    Log($"REI-O on liian heikko! Tarvitset REI-O:lle tason {transformation.RequiredRobotLevel}.");
                    return;
                }
                var inventory = _PlayerSaveManager.CurrentPlayerSave.Inventory;
                // Builds one "amount x name" entry per source item, used in both the
                // missing-materials message and the success message.
                List<string> required = new List<string>();
                foreach (var sourceItem in transformation.SourceItems)
                {
                    required.Add($"{sourceItem.Amount}x{sourceItem.Item.DisplayName}"); 
                }

                // Checks the inventory against the whole SourceItems array, not just the first
                // entry.
                if (!inventory.HasRequiredItemAmounts(transformation.SourceItems))
                {
                    Log("Repussa ei ole tarvittavia materiaaleja. (" + String.Join(", ", required) + ")");
                    return;
                }
                if (CraftingTokenCostAmount.Item != null && valmistuspoletit < CraftingTokenCostAmount.Amount)
                {
                    Log("Esineiden valmistamiseen tarvitaan valmistuspoletti!");
                    return;
                }

                // Source and target are both the inventory: materials are removed and the crafted
                // item added to the same collection.
                transformation.Transform(inventory, inventory);
                // Removes the token cost from currencies after the transform.
                _PlayerSaveManager.CurrentPlayerSave.Currencies.DeleteItemAmounts(new TransformationItemAmount[] {CraftingTokenCostAmount});
                Log(transformation.TargetItems[0].Item?.DisplayName + " valmistettu ja lisätty reppuun. Materiaalit: " + String.Join(", ", required));
                SpendEnergy(EnergySettings.CraftItemCost);

                if (ItemAcquiredEvent != null)
                {
                    ItemAcquiredEvent.Raise(_PlayerSaveManager.CurrentPlayerSave.Inventory.Id, transformation.TargetItems[0].Item.Id, 1);
                }
                
                PlayUsingAnimation();
            }
        }
        
        /// <summary>
        /// Harvests a resource node into world drops around it. The checks run in order: energy,
        /// spawn points, inventory, every required tool held, robot level, and whether the node can
        /// be interacted with. Only then are the loot tables rolled and drops spawned.
        /// </summary>
        public void HarvestNode(WorldResourceNode node)
        {
            if (!HasEnoughEnergy(EnergySettings.BaseHarvestNodeCost))
            {
                InsufficientEnergy();
                return;
            }
            // A node without spawn points is reported as an error before any player data is read.
            if (node.SpawnPoints == null || node.SpawnPoints.Length == 0)
            {
                Debug.LogError("SpawnPoints are not set on node. Aborting spawn.");
                return;
            }
            
            var inventory = _PlayerSaveManager.CurrentPlayerSave.Inventory;
            if(inventory == null || inventory.ItemValues == null) { return; }
            
            // One flag per required item; a flag turns true when any inventory entry has the same
            // Id. For example, two required items with only the first held gives [true, false],
            // and the harvest stops.
            var toolsInInventory = new bool[node.RequiredItemsInInventory.Length];
            foreach (var item in inventory.ItemValues)
            {
                for (int i = 0; i < node.RequiredItemsInInventory.Length; i++)
                {
                    if (node.RequiredItemsInInventory[i].Id == item.Item?.Id)
                    {
                        toolsInInventory[i] = true;
                        break;
                    }
                }
            }
            // On any missing tool, the message lists every required item, not only the missing
            // ones.
            foreach (var required in toolsInInventory)
            {
                if (!required)
                {
                    List<string> required2 = new List<string>();
                    foreach (var item in node.RequiredItemsInInventory)
                    {
                        required2.Add(item.DisplayName); 
                    }
                    Log("Sinulla ei ole tarvittavia työkaluja. (" + String.Join(", ", required2) + ")");
                    return;
                }
            }

            if (!HasRequiredLevel(node.RequiredRobotLevel))
            {
                Log($"REI-O on liian heikko! Tarvitset REI-O:lle tason {node.RequiredRobotLevel}.");
                return;
            }
            
            var nodeCollection = _PlayerSaveManager.GetCurrentSceneWorldNodeCollection();
            var worldDropCollection = _PlayerSaveManager.GetCurrentSceneWorldDropCollection();

            if (!nodeCollection.CanInteractWithNode(node.Id))
            {
                // Tells the player the node is empty, using node.Item.RespawnTime as the refill
                // time in seconds.
                Log(node.Item.DisplayName +" on tyhjä ja se täydentyy aina " + node.Item.RespawnTime + " sekunnin jälkeen.");
                return;
            }
            
            // Drops from every loot table on the node are merged into one list before spawning.
            var combinedLootTable = new List<LootTable.LootTableDrop>();
            foreach (var lootTable in node.LootTables)
            {
                combinedLootTable.AddRange(lootTable.GetDrops());
            }
            
            foreach (var itemDrop in combinedLootTable)
            {
                // Drops whose item is not a WorldDropItem are logged and skipped, and the
                // remaining drops still spawn.
                var itemAsWorldDropItem = itemDrop.Item as WorldDropItem;
                if (itemAsWorldDropItem == null)
                {
                    Debug.LogError($"LootTableDrop {itemDrop.Item} was not of the WorldDropItem type. Skipping!");
                    continue;
                }
                // For each unit of ItemAmount, one drop spawns at a random spawn point, the node
                // records an interaction, the base cost is charged and the animation plays; drops
                // of 2 and 1 give three spawns, three interactions and three charges.
                for (int i = 0; i < itemDrop.ItemAmount; i++)
                {
                    // Random.Range with int bounds excludes the maximum, so the index stays within
                    // SpawnPoints.
                    var location = node.SpawnPoints[UnityEngine.Random.Range(0, node.SpawnPoints.Length)];
                    worldDropCollection.CreateWorldDropWithPosition(itemAsWorldDropItem, location.position);
                    nodeCollection.OnInteractWithNode(node.Id);
                    SpendEnergy(EnergySettings.BaseHarvestNodeCost);
                    PlayUsingAnimation();
                }
            }
        }

        /// <summary>
        /// Every action calls this when HasEnoughEnergy fails; the event is raised only when
        /// assigned.
        /// </summary>
        private void InsufficientEnergy()
        {
            InsufficientEnergyEvent?.Raise();
            Log(notEnoughEnergyMessage);
        }
        /// <summary>
        /// Passes up to four text parts to the ConsoleLogger and does nothing when Start found no
        /// logger.
        /// </summary>
        private void Log(string part0 = "", string part1 = "", string part2 = "", string part3 = "")
        {
            _logger?.Log(part0, part1, part2, part3);
        }

        /// <summary>
        /// Raises PlayAnimationEvent with "Using" as its argument, or skips it when the event is
        /// unassigned.
        /// </summary>
        private void PlayUsingAnimation()
        {
            if (PlayAnimationEvent != null)
            {
                PlayAnimationEvent.Raise("Using");
            }
        }
    }
}
