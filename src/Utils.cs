using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA {
    /// <summary>
    /// Shared lookups and checks. Most finders search scene objects by name and log rather than
    /// throw when nothing is found.
    /// </summary>
    public static class Utils
    {
        /// <summary>
        /// Uses the amount of the last item whose lowercased name contains "level" but not
        /// "experience". Returns -1 when there is none.
        /// </summary>
        public static int GetRobotLevel(PlayerGameSave gameSave)
        {
            int result = -1;
            foreach (ResourceItemValue itemValue in gameSave.ExperienceLevels.ItemValues)
            {
                if (itemValue.Item.name.ToLower().Contains("experience"))
                {
                    int experienceAmount = itemValue.Amount;
                }
                else if (itemValue.Item.name.ToLower().Contains("level"))
                {
                    result = itemValue.Amount;
                    int currentLevelExperienceCap = Utils.GetCurrentLevelExperienceCap(itemValue.Amount);
                }
            }
            return result;
        }

        /// <summary>
        /// Checks if all the conditions for this Dialogue are satisfied and the Dialogue can be started.
        /// </summary>
        /// <param name="characterDialogue">The character dialogue in question.</param>
        /// <returns>True, if all the conditions for starting the Dialogue are satisfied, false if not.</returns>
        public static bool AreConditionsSatisfied(CharacterDialogue characterDialogue)
        {
            // A null condition list or null entries count as satisfied, so a dialogue without
            // conditions can always start.
            if (characterDialogue.Conditions != null)
            {
                foreach (CharacterDialogueCondition item in characterDialogue.Conditions)
                {
                    if (item != null && !item.IsSatisfied())
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Checks if the player has the required amounts of the items in itemAmounts in his inventory, currencies, experiencelevelscollection or crafting recipe collection.
        /// </summary>
        /// <param name="playerSave">The player save file.</param>
        /// <param name="itemAmounts">The item amounts.</param>
        /// <returns>The collection in BaseItemCollection, type if the player has the required item amounts, otherwise null.</returns>
        public static BaseItemCollection HasRequiredItemAmounts(PlayerGameSave playerSave, TransformationItemAmount[] itemAmounts)
        {
            // Each collection is checked on its own, in this order, and the first that reports
            // success is returned. A requirement met by both inventory and currencies therefore
            // returns the inventory.
            if (playerSave == null || itemAmounts is null)
            {
                return null;
            }

            // Checking inventory
            if (playerSave.Inventory.HasRequiredItemAmounts(itemAmounts))
            {
                return playerSave.Inventory;
            }
            // Otherwise checking currencies
            else if (playerSave.Currencies.HasRequiredItemAmounts(itemAmounts))
            {
                return playerSave.Currencies;
            }
            // Otherwise checking experience levels
            else if (playerSave.ExperienceLevels.HasRequiredItemAmounts(itemAmounts))
            {
                return playerSave.ExperienceLevels;
            }
            // Lastly, checking crafting recipes
            else if (playerSave.CraftingRecipes.HasRequiredItemAmounts(itemAmounts))
            {
                return playerSave.CraftingRecipes;
            }
            return null;
        }

        /// <summary>
        /// Gets the current level experience cap from the game settings.
        /// </summary>
        /// <param name="level">The robot level</param>
        /// <returns>The experience amount cap for the level.</returns>
        public static int GetCurrentLevelExperienceCap(int level)
        {
            int[] experienceLevels = PersistentDataManager.Instance.gameSettings.RobotExperienceLevels;
            // The level is used directly as the index, so level 0 reads the first entry. A level
            // past the array end gives -1, and a negative level must not be passed.
            if (experienceLevels != null && experienceLevels.Length > level)
            {
                return experienceLevels[level];
            }
            return -1;
        }

        /// <summary>
        /// The returned string is matched against ResourceItemType.Name elsewhere, and the recipe
        /// check wins over the placeable check. Other item kinds get an empty string.
        /// </summary>
        public static string GetItemType(BaseCollectionItem item) {
            if(item is ResourceItem) {
                if(item.HasTransformationTargetType(typeof(PermanentCollectableItem)) != null) {
                    return "recipe";
                }
                if(item.HasTransformationTargetType(typeof(PlaceableItem)) != null) {
                    return "placeable";
                }
                return "resource";
            }
            if(item is PermanentCollectableItem) {
                return "recipe"; // // RECIPES CAN ONLY HAVE TRANSFORMATIONS WITH RESOURCE ITEMS AS TARGETS
            }
            return ""; // NONE
        }

        /// <summary>
        /// Gets the currently selected GameSettings.
        /// </summary>
        /// <returns>The GameSettings.</returns>
        public static GameSettings GetGameSettings()
        {
            // The asset must be named GameSettingsSelector and sit in a Resources folder. When it
            // is missing, an error is logged and null returned.
            GameSettingsSelector gameSettingsSelector = Resources.Load<GameSettingsSelector>("GameSettingsSelector");

            if (gameSettingsSelector == null)
            {
                Debug.LogError("GameSettingsSelector not configured properly! There needs to be a GameSettingsSelector in Resources folder named GameSettingsSelector. Aborting.");
                return null;
            }

            return gameSettingsSelector.SelectedGameSettings;
        }

        /// <summary>
        /// Gets the AdaptationManager from the scene. Insert AdaptationManager to the GameObject if not included in scene already.
        /// </summary>
        /// <returns>AdaptationManager.</returns>
        public static AdaptationManager GetAdaptationManager()
        {
            // GameObject.Find matches by name and only finds active objects.
            GameObject adaptationManagerObject = GameObject.Find("AdaptationManager");

            if (!adaptationManagerObject)
            {
                Debug.Log("No AdaptationManager found (Check that there is a AdaptationManager GameObject in the scene.)");
                return null;
            }

            AdaptationManager adaptationManager = adaptationManagerObject.GetComponent<AdaptationManager>();

            if (!adaptationManager)
            {
                Debug.Log("No AdaptationManager component found on GameObject (Check that there is a AdaptationManager component on GameObject in the scene.)");
                return null;
            }

            return adaptationManager;
        }

        /// <summary>
        /// Finds the player from the scene. Requires a GameObject with the player tag to be found.
        /// </summary>
        /// <returns>The player GameObject.</returns>
        public static GameObject GetPlayer()
        {
            // Unity throws if the "Player" tag is not defined. If the tag exists but nothing
            // carries it, null is returned after logging.
            GameObject player = GameObject.FindGameObjectWithTag("Player");
            if (!player)
            {
                Debug.Log("No Player found (Check that there is a Player GameObject in the scene and it is tagged Player.)");
            }

            return player;
        }

        /// <summary>
        /// Finds the PlayerMovementManager GameObject.
        /// </summary>
        /// <returns>The PlayerMovementManager GameObject.</returns>
        public static PlayerMovementManager GetPlayerMovementManager()
        {
            GameObject pmm = GameObject.Find("PlayerMovementManager");

            if (!pmm)
            {
                Debug.Log("No PlayerMovementManager found (Check that there is a PlayerMovementManager GameObject in the scene.)");
                return null;
            }

            return pmm.GetComponent<PlayerMovementManager>();
        }

        /// <summary>
        /// Only components on the object itself are colored, not its children. All Images are
        /// colored, but only the first Text, and a TextMeshProUGUI only when no Text is present.
        /// </summary>
        public static void ColorUIObject(Color color, GameObject colorableObject)
        {
            if (colorableObject == null)
            {
                return;
            }
            Image[] images = colorableObject.GetComponents<Image>();
            Text[] texts = colorableObject.GetComponents<Text>();
            TextMeshProUGUI[] texts2 = colorableObject.GetComponents<TextMeshProUGUI>();

            foreach (Image image in images)
            {
                image.color = color;
            }

            foreach (Text text in texts)
            {
                text.color = color;
                return;
            }

            foreach (TextMeshProUGUI text in texts2)
            {
                text.color = color;
                return;
            }
        }

        /// <summary>
        /// Gets the GameObject of the HUD of the currently loaded scene to be used by scripts.
        /// </summary>
        /// <returns>The HUD GameObject.</returns>
        public static GameObject GetHUD()
        {
            GameObject hudGO = GameObject.Find("HUD");
            return hudGO;
        }


        /// <summary>
        /// Gets the currently used PlayerSaveManager in the scene by the name PlayerSaveManager.
        /// </summary>
        /// <returns>PlayerSaveManager.</returns>
        public static PlayerSaveManager GetPlayerSaveManager()
        {
            GameObject playerSavesManagerGO = GameObject.Find("PlayerSaveManager");
            // Returns null when either the object or its component is missing.
            PlayerSaveManager saveManager = playerSavesManagerGO?.GetComponent<PlayerSaveManager>();

            if (!playerSavesManagerGO)
            {
                Debug.Log("No PlayerSaveManager found (Check that there is a PlayerSaveManager GameObject in the scene and it is name PlayerSaveManager.)");
                if (!saveManager)
                {
                    Debug.Log("No PlayerSaveManager Component found (Check that there is a PlayerSaveManager GameObject in the scene and it is name PlayerSaveManager and that it PlayerSaveManager Component.)");
                }
            }

            return saveManager;
        }

        /// <summary>
        /// Gets the currently used QuestManager in the scene by the name QuestManager.
        /// </summary>
        /// <returns>QuestManager.</returns>
        public static QuestManager GetQuestManager()
        {
            GameObject questsManagerGO = GameObject.Find("QuestManager");
            QuestManager questManager = questsManagerGO?.GetComponent<QuestManager>();

            if (!questsManagerGO)
            {
                Debug.Log("No QuestManager found (Check that there is a QuestManager GameObject in the scene and it is name QuestManager.)");
                if (!questManager)
                {
                    Debug.Log("No QuestManager Component found (Check that there is a QuestManager GameObject in the scene and it is name QuestManager and that it QuestManager Component.)");
                }
            }

            return questManager;
        }

        /// <summary>
        /// Gets the CharacterDialogueManager in the scene.
        /// </summary>
        /// <returns>CharacterDialogueManager.</returns>
        public static CharacterDialogueManager GetCharacterDialogueManager()
        {
            GameObject characterDialogueManagerGO = GameObject.Find("CharacterDialogueManager");
            // Returns null when either the object or its component is missing.
            CharacterDialogueManager characterDialogueManager = characterDialogueManagerGO?.GetComponent<CharacterDialogueManager>();

            if (!characterDialogueManagerGO)
            {
                Debug.Log("No QuestManager found (Check that there is a QuestManager GameObject in the scene and it is name QuestManager.)");
                if (!characterDialogueManager)
                {
                    Debug.Log("No QuestManager Component found (Check that there is a QuestManager GameObject in the scene and it is name QuestManager and that it QuestManager Component.)");
                }
            }

            return characterDialogueManager;
        }

        /// <summary>
        /// Gets all the buttons in the <paramref name="rootObject"/>'s children and sets their interactability based on <paramref name="interactable"/> bool.
        /// </summary>
        /// <param name="rootObject">The containing GameObject whose children will be searched from.</param>
        /// <param name="interactable">The interactibility of the buttons.</param>
        public static void SetButtonInteractability(GameObject rootObject, bool interactable)
        {
            if (rootObject == null)
            {
                return;
            }

            // By default this includes the root itself and only active children. Buttons carrying
            // ButtonInteractibilityOverride keep their current state.
            Button[] buttons = rootObject.GetComponentsInChildren<Button>();

            if (buttons != null)
            {
                foreach (Button button in buttons)
                {
                    if (button != null && button.GetComponent<ButtonInteractibilityOverride>() == null)
                    {
                        button.interactable = interactable;
                    }
                }
            }
        }

        /// <summary>
        /// Finds the correct TrialSettingValue from a TrialSettingValue array and the setting name string.
        /// </summary>
        /// <param name="settingValues">The settingValues array in search.</param>
        /// <param name="settingName">The setting name in string form.</param>
        /// <returns>The correct TrialSettingValue that has the setting name as the name of the TrialSetting it is linked to, otherwise null if it doesn't exist in the array or if the array is null.</returns>
        public static TrialSettingValue GetTrialSettingValue(this TrialSettingValue[] settingValues, string settingName)
        {
            // The first entry whose linked Setting asset name matches wins. Entries and their
            // Setting must be non-null. A null array also logs the warning.
            if (settingValues != null)
            {
                foreach (var item in settingValues)
                {
                    if (item.Setting.name == settingName)
                    {
                        return item;
                    }
                }
            }
            Debug.LogWarning("SettingValue not found for " + settingName + ".");
            return null;
        }

        /// <summary>
        /// Maps the item through GetItemType and returns the first settings type with that exact
        /// name. GetGameSettings must succeed.
        /// </summary>
        public static ResourceItemType GetResourceItemType(ResourceItem item) {
            if(item == null) {
                return null; // NO TYPE, IF THIS IS CHECKED IF NULL BELIEVE THIS TO BE A BUG
            }
            GameSettings settings = Utils.GetGameSettings();
            string itemTypeString = Utils.GetItemType(item);
            foreach(ResourceItemType resType in settings.ItemTypes) {
                if(itemTypeString == resType.Name) {
                    return resType;
                }
            }
            return null; // NO TYPE, IF THIS IS CHECKED IF NULL BELIEVE THIS TO BE A BUG
        }

        /// <summary>
        /// The name comparison is exact and case-sensitive.
        /// </summary>
        public static ResourceItemType GetResourceItemType(string name) {
            GameSettings settings = Utils.GetGameSettings();
            foreach(ResourceItemType resType in settings.ItemTypes) {
                if(name == resType.Name) {
                    return resType;
                }
            }
            return null; // NO TYPE, IF THIS IS CHECKED IF NULL BELIEVE THIS TO BE A BUG
        }

        /// <summary>
        /// True when any transformation targets a PermanentCollectableItem. The break leaves only
        /// the inner loop, but the result stays true.
        /// </summary>
        public static bool IsCraftingRecipe(ResourceItemValue itemValue) {
            bool result = false;
            if (itemValue == null || itemValue.Item == null || itemValue.Item.Transformations == null) {
                return false;
            }
            
            if(itemValue.Item.Transformations != null) {
                foreach (ItemTransformation transform in itemValue.Item.Transformations) {
                    if (transform.TargetItems != null) {
                        foreach (TransformationItemAmount itemAmount in transform.TargetItems) {
                            if (itemAmount.Item != null) {
                                if(itemAmount.Item is PermanentCollectableItem) {
                                    result = true;
                                    break; // BRAKE INNER FOREACH
                                }
                            }
                        }
                    }
                }
            }
            

            return result;
        }

        /// <summary>
        /// True when any transformation targets a PlaceableItem.
        /// </summary>
        public static bool IsPlaceable(ResourceItemValue itemValue) {
            bool result = false;
            if (itemValue == null || itemValue.Item == null || itemValue.Item.Transformations == null) {
                return false;
            }
            
            if(itemValue.Item.Transformations != null) {
                foreach (ItemTransformation transform in itemValue.Item.Transformations) {
                    if (transform.TargetItems != null) {
                        foreach (TransformationItemAmount itemAmount in transform.TargetItems) {
                            if (itemAmount.Item != null) {
                                if(itemAmount.Item is PlaceableItem) {
                                    result = true;
                                    break; // BRAKE INNER FOREACH
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the first PermanentCollectableItem target, searching transformations in order.
        /// </summary>
        public static BaseCollectionItem GetLearnedCraftingRecipe(BaseCollectionItem item) {
            if (item == null || item.Transformations == null) {
                return null;
            }
            
            if(item.Transformations != null) {
                foreach (ItemTransformation transform in item.Transformations) {
                    if (transform.TargetItems != null) {
                        foreach (TransformationItemAmount itemAmount in transform.TargetItems) {
                            if (itemAmount.Item != null) {
                                if(itemAmount.Item is PermanentCollectableItem) {
                                    return itemAmount.Item;
                                }
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Targets are matched by Id, not by reference, against the learned recipes.
        /// craftingRecipes must be non-null.
        /// </summary>
        public static bool AlreadyLearnedCraftingRecipe(ResourceItem item, PermanentCollectableCollection craftingRecipes) {
            if (item == null || item.Transformations == null) {
                return false;
            }
            
            if(item.Transformations != null) {
                foreach (ItemTransformation transform in item.Transformations) {
                    if (transform.TargetItems != null) {
                        foreach (TransformationItemAmount itemAmount in transform.TargetItems) {
                            if (itemAmount.Item != null) {
                                if(itemAmount.Item is PermanentCollectableItem) {
                                    foreach(PermanentCollectableItemValue itemval in craftingRecipes.ItemValues) {
                                        if(itemAmount.Item.Id == itemval?.Item?.Id)
                                        {
                                            return true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true as soon as one shop item keeps all three flags set, and false if none does.
        /// </summary>
        public static bool ShopHasAvailableNewItems(int moneyAmount, int level, ResourceItem currency, ResourceCollection shopCollection, PermanentCollectableCollection craftingRecipes) {
            foreach(ResourceItemValue itemVal in shopCollection.ItemValues) {
                
                bool notYetLearned = true;
                bool hasRequiredLevel = true;
                bool canAfford = true;

                foreach(ItemTransformation transformation in itemVal.Item.Transformations) {
                    // A single transformation failing the level or price check rules out the whole
                    // item.
                    if (level < transformation.RequiredRobotLevel) {
                        hasRequiredLevel = false;
                        break;
                    }
                    // The price is the first source item's amount: with a price of 50 and money of
                    // 40, the item is unaffordable. A null source list counts as unaffordable, and
                    // the list must not be empty.
                    int priceAmount = transformation.SourceItems?[0].Amount ?? int.MaxValue;
                    if (moneyAmount < priceAmount) {
                        canAfford = false;
                        break;
                    }
                    if (transformation.TargetItems != null) {
                        foreach (TransformationItemAmount itemAmount in transformation.TargetItems) {
                            if (itemAmount.Item != null) {
                                if (itemAmount.Item) {
                                    BaseCollectionItem foundRecipe = Utils.GetLearnedCraftingRecipe(itemAmount.Item);
                                    if (foundRecipe) {
                                        foreach(PermanentCollectableItemValue itemval in craftingRecipes.ItemValues)
                                        {
                                            if(itemval?.Item?.Id == foundRecipe?.Id)
                                            {
                                                notYetLearned = false;
                                                break;  
                                            }
                                        }
                                    }
                                }
                                if(notYetLearned == false) {
                                    break; // EXIT THE FOREACH LOOP, WE HAVE ALREADY LEARNER THIS RECIPE
                                }
                            }
                        }
                    }
                    
                }
                if(notYetLearned && hasRequiredLevel && canAfford) {
                    return true;
                }
                
            }

            return false; // NOTHING
        }
    }
}
