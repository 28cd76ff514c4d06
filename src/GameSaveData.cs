/*
 * Holds the save model for users, players and each player's game progress. GameData keeps the user
 * accounts, the current user and lightweight PlayerInfo summaries. PlayerGameData pairs a player's
 * identity with its progress in serializable form. PlayerGameSave is the runtime ScriptableObject
 * form of that progress: a new player clones a template PlayerGameSave and snapshots it into
 * PlayerGameSaveData, and loading goes back through PlayerGameSave.Init. GameSettings and
 * GameSettingsSelector are assets that hold the templates and lookup tables the other classes
 * read.
 */
using System;
using System.Collections.Generic;

namespace WELVAZA
{
    /// <summary>
    /// Per-trial answer tally; the parameterless constructor leaves both counts at zero and TrialId
    /// and TrialName as empty strings.
    /// </summary>
    [Serializable]
    public class AdaptationTrialData
    {
        public int CorrectAnswerAmount;
        public int AnswerAmount;
        public string TrialId = "";
        public string TrialName = "";
        
        public AdaptationTrialData() { }
        /// <summary>
        /// Copies only the trial's Id and its object name; both counters stay at zero.
        /// </summary>
        public AdaptationTrialData(Trial trial)
        {
            TrialId = trial.Id;
            TrialName = trial.name;
        }
    }
    
    [Serializable]
    public class GameData
    {
        /// <summary>
        /// Stores the Id of an entry in Users, not a user name: SetCurrentUser writes userToSet.Id
        /// and GetCurrentUser compares against user.Id.
        /// </summary>
        public int Locale;
        public string GameName = "WELVAZA";
        public string ApiToken = "";
        public string CurrentUser;
        public PlayerInfo CurrentPlayer;
        public List<UserData> Users = new List<UserData>();
        public List<PlayerInfo> PlayerInfos = new List<PlayerInfo>();

        /// <summary>
        /// Summary of a player kept in PlayerInfos; it holds no game progress, only identity, user
        /// links and the archived flag.
        /// </summary>
        [Serializable]
        public class PlayerInfo
        {
            public string Id;
            public string PlayerName;
            public bool Archived;
            public string[] Users;

            public PlayerInfo() { }
            
            /// <summary>
            /// Users is assigned by reference, so this PlayerInfo and the caller share one array
            /// and element changes show in both.
            /// </summary>
            public PlayerInfo(string id, string playerName, string[] users, bool archived)
            {
                Id = id;
                PlayerName = playerName;
                Users = users;
                Archived = archived;
            }

            /// <summary>
            /// Same as the field-wise constructor but reads the values from a PlayerGameData; its
            /// Users array is shared with that player, not copied.
            /// </summary>
            public PlayerInfo(PlayerGameData playerGameData)
            {
                Id = playerGameData.Id;
                PlayerName = playerGameData.PlayerName;
                Users = playerGameData.Users;
                Archived = playerGameData.Archived;
            }
        }

        /// <summary>
        /// Linear scan that returns the first PlayerInfo whose Id equals id, or null when none
        /// matches or the list is empty.
        /// </summary>
        public PlayerInfo GetPlayerInfo(string id)
        {
            foreach (var playerInfo in PlayerInfos)
            {
                if(id == playerInfo.Id)
                {
                    return playerInfo;
                }
            }

            return null;
        }
        
        /// <summary>
        /// Appends without checking for an existing Id, so adding the same player twice leaves two
        /// entries, and GetPlayerInfo then returns the earlier one.
        /// </summary>
        public PlayerInfo AddNewPlayer(PlayerGameData newPlayer)
        {
            var playerInfo = new PlayerInfo(newPlayer.Id, newPlayer.PlayerName, newPlayer.Users, newPlayer.Archived);
            PlayerInfos.Add(playerInfo);

            return playerInfo;
        }

        /// <summary>
        /// Returns null both when no user is selected and when CurrentUser names an Id no longer in
        /// Users, for example after DeleteUser removed it.
        /// </summary>
        public UserData GetCurrentUser()
        {
            if (string.IsNullOrEmpty(CurrentUser))
            {
                return null;
            }
            else
            {
                foreach (var user in Users)
                {
                    if(user.Id == CurrentUser)
                    {
                        return user;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Looks the user up by UserName, not Id. On a match the apiToken and id arguments are
        /// ignored and the existing user is selected unchanged; only when no name matches is a new
        /// user created with them. Example: with Users holding "ana", SetCurrentUser("ana", "tok")
        /// keeps ana's old ApiToken, while SetCurrentUser("ben") adds ben with a generated Id and
        /// selects it.
        /// </summary>
        public UserData SetCurrentUser(string userName, string apiToken = "", string id = null)
        {
            UserData userToSet = null;
            
            foreach (var user in Users)
            {
                if (user.UserName == userName)
                {
                    userToSet = user; 
                    break;
                }
            }
            
            userToSet = userToSet ?? CreateNewUser(userName, apiToken, id);

            CurrentUser = userToSet.Id;
            
           return userToSet;
        }

        /// <summary>
        /// Appends without checking UserName for duplicates; SetCurrentUser would then always find
        /// the first user with that name.
        /// </summary>
        public UserData CreateNewUser(string userName, string apiToken = "", string id = null)
        {
            var newUser = new UserData();
            newUser.UserName = userName;
            newUser.ApiToken = apiToken;
            if (id == null)
            {
                // Reading Id makes the lazy getter generate and store a GUID now, so the user's Id
                // is fixed before it is added to the list.
                _ = newUser.Id;
            }
            else
            {
                newUser.Id = id;
            }
            Users.Add(newUser);
            return newUser;
        }

        /// <summary>
        /// Removes by reference and returns false when the user is not in the list. CurrentUser is
        /// left as it was, so deleting the current user makes GetCurrentUser return null.
        /// </summary>
        public bool DeleteUser(UserData user)
        {
            return Users.Remove(user);
        }
    }

    [UnityEngine.CreateAssetMenu(menuName = "WELVAZA/Settings/GameSettings")]
    public class GameSettings : UnityEngine.ScriptableObject
    {
        public string ApiUrl;
        public ItemDatabase ItemDatabase;
        /// <summary>
        /// The PlayerGameData constructor uses element 0 as the default new-player save when no
        /// save is passed in.
        /// </summary>
        public PlayerGameSave[] GameSaveTemplates;
        /// <summary>
        /// GameSaveDataUtilities.NewLevelSave searches these by Scene and clones the first match.
        /// </summary>
        public PlayerLevelSave[] LevelSaveTemplates;
        public ResourceItemType[] ItemTypes;
        public ActionEnergySettings ActionEnergySettings;
        public AdaptationNode MainAdaptation;
        public AdaptationNode[] AdaptationRootNodes;
        public int[] RobotExperienceLevels;
        /// <summary>
        /// Starts at 10 unless the asset sets another value.
        /// </summary>
        public int BaseInventorySize = 10;
    }
    
    [UnityEngine.CreateAssetMenu(menuName = "WELVAZA/Settings/GameSettingsSelector")]
    public class GameSettingsSelector : UnityEngine.ScriptableObject
    {
        public GameSettings SelectedGameSettings;
    }
    
    [Serializable]
    public class PlayerAdaptationData
    {
        [UnityEngine.SerializeField]
        public AdaptationNodeState[] NodeStates;
        
        /// <summary>
        /// Builds a new dictionary on every read, keyed by NodeId and skipping null entries; with
        /// NodeStates null the result is empty. Adding or removing keys in the returned dictionary
        /// does not change NodeStates, though the state objects themselves are the same instances.
        /// </summary>
        public AdaptationNodeStateDictionary NodeStateDictionary
        {
            get
            {
                AdaptationNodeStateDictionary nodeStateDictionary = new AdaptationNodeStateDictionary();
                if (NodeStates == null)
                {
                    return nodeStateDictionary;
                }
                foreach (var nodeState in NodeStates)
                {
                    if (nodeState != null)
                    {
                        nodeStateDictionary.Add(nodeState.NodeId, nodeState);
                    }
                }
                return nodeStateDictionary;
            }
        }
    }

    [Serializable]
    public class PlayerGameData : IIdentifiable
    {
        [UnityEngine.SerializeField]
        private string _id;
        /// <summary>
        /// Generates a GUID on first read and keeps it in _id, which carries SerializeField so
        /// Unity serialization stores it with the player.
        /// </summary>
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
        private int pk = -1;
        
        public int Pk
        {
            get => pk;
            set => pk = value;
        }
        
        public string PlayerName = "";
        public string[] Users;
        public bool Archived;
        public PlayerGameSaveData GameSave;

        public PlayerGameData()
        {
        }
        
        /// <summary>
        /// With no gameSave passed in, the first GameSaveTemplates entry is used. If there are no
        /// templates, it logs an error and returns early, leaving PlayerName empty, Users and
        /// GameSave null and no Id generated yet.
        /// </summary>
        public PlayerGameData(string name, string userId, PlayerGameSave gameSave)
        {
            if (gameSave == null)
            {
                var gameSettings = PersistentDataManager.Instance.gameSettings;
                var gameSaveTemplate = gameSettings.GameSaveTemplates;
                if (gameSaveTemplate == null || gameSaveTemplate.Length == 0)
                {
                    UnityEngine.Debug.LogError("No GameSaveTemplates found in GameSettings! Aborting.");
                    return;
                }
                gameSave = gameSettings.GameSaveTemplates[0];
            }
            
            // Initialize ID
            _ = Id;
            
            PlayerName = name;
            // Users always ends up as a one-element array; an empty or null userId is stored as an
            // empty-string entry rather than leaving the array empty.
            if (string.IsNullOrEmpty(userId))
            {
                Users = new[] { "" };
            }
            else
            {
                Users = new[] { userId };
            }
            
            // The save (often the template asset) is cloned first, so building the data copy never
            // touches the template's own collections.
            var gameSaveClone = gameSave.Clone();
            GameSave = new PlayerGameSaveData(gameSaveClone);
        }
    }
    
    [UnityEngine.CreateAssetMenu(menuName = "WELVAZA/Collection/PlayerGameSave")]
    public class PlayerGameSave : UnityEngine.ScriptableObject
    {
        public ResourceCollection Inventory;
        public ActionEnergy Energy;
        public ResourceCollection Currencies;
        public ResourceCollection ExperienceLevels;
        public ResourceCollection PhoneShop;
        public PermanentCollectableCollection CraftingRecipes;
        public PermanentCollectableCollection Upgrades;
        public QuestCollection Quests;
        public List<PlayerLevelSave> LevelSaves;

        /// <summary>
        /// Makes a new PlayerGameSave whose collections are new instances built by the
        /// GameSaveDataUtilities clone methods, and LevelSaves is a new list of cloned level saves.
        /// Edits to the clone therefore leave this instance's collections untouched.
        /// </summary>
        public PlayerGameSave Clone()
        {
            PlayerGameSave gameSave = CreateInstance<PlayerGameSave>();
            gameSave.Inventory = GameSaveDataUtilities.CloneResourceCollection(Inventory);
            gameSave.Energy = GameSaveDataUtilities.CloneActionEnergy(Energy);
            gameSave.Currencies = GameSaveDataUtilities.CloneResourceCollection(Currencies);
            gameSave.ExperienceLevels = GameSaveDataUtilities.CloneResourceCollection(ExperienceLevels);
            gameSave.PhoneShop = GameSaveDataUtilities.CloneResourceCollection(PhoneShop);
            gameSave.CraftingRecipes = GameSaveDataUtilities.ClonePermanentCollectableCollection(CraftingRecipes);
            gameSave.Upgrades = GameSaveDataUtilities.ClonePermanentCollectableCollection(Upgrades);
            gameSave.Quests = GameSaveDataUtilities.CloneQuestCollection(Quests);
            gameSave.LevelSaves = new List<PlayerLevelSave>();
            foreach (var levelSave in LevelSaves)
            {
                var levelSaveClone = GameSaveDataUtilities.CloneLevelSave(levelSave);
                gameSave.LevelSaves.Add(levelSaveClone);
            }
            return gameSave;
        }
        
        /// <summary>
        /// Rebuilds every runtime collection from saveData using the ItemDatabase in settings. Each
        /// missing section is first replaced with an empty data object written back into saveData,
        /// so after this call saveData has no null sections and stays in step with the objects
        /// built here. LevelSaves is replaced by a new list rather than merged.
        /// </summary>
        public void Init(PlayerGameSaveData saveData, GameSettings settings)
        {
            var itemDatabase = settings.ItemDatabase;
            if (saveData.InventoryData == null)
            {
                saveData.InventoryData = new ResourceCollectionData();
            }
            Inventory = GameSaveDataUtilities.DataToResourceCollection(saveData.InventoryData, itemDatabase);
            if (saveData.EnergyData == null)
            {
                saveData.EnergyData = new ActionEnergyData();
            }
            Energy = GameSaveDataUtilities.DataToActionEnergy(saveData.EnergyData);
            if (saveData.CurrencyData == null)
            {
                saveData.CurrencyData = new ResourceCollectionData();
            }
            Currencies = GameSaveDataUtilities.DataToResourceCollection(saveData.CurrencyData, itemDatabase);
            if (saveData.ExperienceLevelData == null)
            {
                saveData.ExperienceLevelData = new ResourceCollectionData();
            }
            ExperienceLevels = GameSaveDataUtilities.DataToResourceCollection(saveData.ExperienceLevelData, itemDatabase);
            if (saveData.PhoneShopData == null)
            {
                saveData.PhoneShopData = new ResourceCollectionData();
            }
            PhoneShop = GameSaveDataUtilities.DataToResourceCollection(saveData.PhoneShopData, itemDatabase);
            if (saveData.CraftingRecipesData == null)
            {
                saveData.CraftingRecipesData = new PermanentCollectableCollectionData();
            }
            CraftingRecipes =
                GameSaveDataUtilities.DataToPermanentCollectableCollection(saveData.CraftingRecipesData, itemDatabase);
            if (saveData.UpgradesData == null)
            {
                saveData.UpgradesData = new PermanentCollectableCollectionData();
            }
            Upgrades = GameSaveDataUtilities.DataToPermanentCollectableCollection(saveData.UpgradesData, itemDatabase);
            if (saveData.QuestsData == null)
            {
                saveData.QuestsData = new QuestCollectionData();
            }
            Quests = GameSaveDataUtilities.DataToQuestCollection(saveData.QuestsData, itemDatabase);
            LevelSaves = new List<PlayerLevelSave>();
            if (saveData.LevelSaveDatas == null)
            {
                saveData.LevelSaveDatas = new List<PlayerLevelSaveData>();
            }
            foreach (var levelSaveData in saveData.LevelSaveDatas)
            {
                var saveDataAsLevelSave = GameSaveDataUtilities.DataToLevelSave(levelSaveData, itemDatabase);
                LevelSaves.Add(saveDataAsLevelSave);
            }
        }
    }

    /// <summary>
    /// Plain serializable form of PlayerGameSave; a parameterless instance has null sections, apart
    /// from an empty LevelSaveDatas list, until PlayerGameSave.Init fills them.
    /// </summary>
    [Serializable]
    public class PlayerGameSaveData
    {
        public string LastUpdated;
        public ResourceCollectionData InventoryData;
        public ActionEnergyData EnergyData;
        public ResourceCollectionData CurrencyData;
        public ResourceCollectionData ExperienceLevelData;
        public ResourceCollectionData PhoneShopData;
        public PermanentCollectableCollectionData CraftingRecipesData;
        public PermanentCollectableCollectionData UpgradesData;
        public QuestCollectionData QuestsData;
        public List<PlayerLevelSaveData> LevelSaveDatas = new List<PlayerLevelSaveData>();

        public PlayerGameSaveData()
        {
        }
        
        public PlayerGameSaveData(PlayerGameSave gameSave)
        {
            // Local time formatted with the invariant culture, so the stored string has the same
            // format whatever the device's regional settings.
            LastUpdated = DateTime.Now.ToString(System.Globalization.CultureInfo.InvariantCulture);
            InventoryData = new ResourceCollectionData(gameSave.Inventory);
            EnergyData = new ActionEnergyData(gameSave.Energy);
            CurrencyData = new ResourceCollectionData(gameSave.Currencies);
            ExperienceLevelData = new ResourceCollectionData(gameSave.ExperienceLevels);
            PhoneShopData = new ResourceCollectionData(gameSave.PhoneShop);
            CraftingRecipesData = new PermanentCollectableCollectionData(gameSave.CraftingRecipes);
            UpgradesData = new PermanentCollectableCollectionData(gameSave.Upgrades);
            QuestsData = new QuestCollectionData(gameSave.Quests);
            LevelSaveDatas = new List<PlayerLevelSaveData>();
            foreach (var levelSave in gameSave.LevelSaves)
            {
                var levelSaveData = new PlayerLevelSaveData(levelSave);
                LevelSaveDatas.Add(levelSaveData);
            }
        }
    }

    [Serializable]
    public class PlayerLevelSaveData
    {
        public string Scene;
        public WorldDropCollectionData WorldDropData;
        public WorldNodeCollectionData WorldNodeData;
        public PlaceableCollectionData Placeables;

        public PlayerLevelSaveData()
        {
        }
        
        /// <summary>
        /// Snapshots one level by Scene name plus its world drops, world nodes and placeables, each
        /// converted by that collection data type's own constructor.
        /// </summary>
        public PlayerLevelSaveData(PlayerLevelSave levelSave)
        {
            Scene = levelSave.Scene;
            WorldDropData = new WorldDropCollectionData(levelSave.WorldDrops);
            WorldNodeData = new WorldNodeCollectionData(levelSave.WorldNodes);
            Placeables = new PlaceableCollectionData(levelSave.Placeables);
        }
    }
    
    [Serializable]
    public class PlayerTrialData
    {
        public List<TrialPerformance> TrialPerformances = new List<TrialPerformance>();
        
        /// <summary>
        /// Appends every call; no check for an equal entry already in the list.
        /// </summary>
        public void AddTrialPerformance(TrialPerformance performance)
        {
            TrialPerformances.Add(performance);
        }
    }

    /// <summary>
    /// User account record whose Id is lazily generated like PlayerGameData's, but it can also be
    /// set; setting it to null makes the next read produce a new GUID.
    /// </summary>
    [Serializable]
    public class UserData : IIdentifiable
    {
        private string _id;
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
            set
            {
                _id = value;
            }
        }
        
        public string UserName = "";
        public string ApiToken = "";
    }
}
