/*
 * Drives starting and completing quests against the current player save. Start finds the save and
 * the dialogue manager and groups every quest from the item database by character. Starting a
 * quest splits the source items of its first transformation into currencies and inventory items,
 * checks both and hands the result to the dialogue system. Completing a quest re-checks amounts
 * and space, moves items, records the completion, and raises change, acquisition and delayed
 * completion events. Yarn scripts reach completion through a static function that finds the
 * manager by object name.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WELVAZA;
using UnityEngine;
using UnityEngine.AI;
using Yarn;
using Yarn.Unity;

namespace WELVAZA
{
  public class QuestManager : MonoBehaviour
  {

    /// <summary>
    /// Filled in lazily by IsSaveOrDialogueNull, which Start and OnQuestStart read.
    /// </summary>
    PlayerGameSave _playerSave;

    public DialogueSystemManager DialogueManager;
    public Quest[] AllQuests;

    public GameEvent CollectionChangedEvent;
    public GameEvent QuestCompletedEvent;
    public GameEvent ItemAcquiredEvent;

    public string NoQuestDefaultDialogue = "NoQuest";

    /// <summary>
    /// Quests grouped by the character who gives them, built by InitCharacterQuests; quests with no
    /// character are left out.
    /// </summary>
    public Dictionary<Character, List<Quest>> CharacterQuests;

    /// <summary>
    /// Each read tries to find whichever of the save and the dialogue manager is still missing and
    /// logs an error for each one still absent. It returns true if either is absent, so reading it
    /// has side effects.
    /// </summary>
    bool IsSaveOrDialogueNull
    {
      get
      {
        if (_playerSave == null)
        {
          _playerSave = Utils.GetPlayerSaveManager()?.CurrentPlayerSave;
        }
        if (DialogueManager == null)
        {
          // find the DialogueManager and set it.
          DialogueManager = GameObject.Find("DialogueSystemManager")?.GetComponent<DialogueSystemManager>();
        }

        if (_playerSave == null)
        {
          Debug.LogError("QuestManager can't find Player Save!");
        }
        if (DialogueManager == null)
        {
          Debug.LogError("QuestManager does not have DialogueSystemManager assigned.");
        }

        return DialogueManager == null || _playerSave == null;
      }
    }

    void Start()
    {
      if (IsSaveOrDialogueNull)
      {
        Debug.LogError("QuestManager not properly set up!");
      }
      // Replaces any inspector value with the database's quests, and the grouping runs even after
      // setup has failed.
      AllQuests = Utils.GetGameSettings().ItemDatabase.Quests;
      InitCharacterQuests();
    }

    /// <summary>
    /// Rebuilds from scratch on each call; within a character's list, quests keep their order from
    /// AllQuests.
    /// </summary>
    public void InitCharacterQuests()
    {
      CharacterQuests = new Dictionary<Character, List<Quest>>();
      foreach (var quest in AllQuests)
      {
        if (quest.Character != null) // null characters are allowed if no NPC gives the Quest..
        {
          if (CharacterQuests.ContainsKey(quest.Character))
          {
            CharacterQuests[quest.Character].Add(quest);
          }
          else
          {
            CharacterQuests[quest.Character] = new List<Quest>();
            CharacterQuests[quest.Character].Add(quest);
          }
        }
      }
    }

    public void OnQuestStart(Quest quest)
    {
      if (IsSaveOrDialogueNull)
      {
        return;
      }

      // no quest? Let NPC say something stupid
      if (quest == null)
      {
        // A null quest plays the fallback dialogue node instead of setting quest variables.
        DialogueManager.OnStartDialogue(NoQuestDefaultDialogue);
        return;
      }

      // check requirements for starting the quest
      var sourceItemAmounts = quest.Transformations?.FirstOrDefault()?.SourceItems;

      var notEnoughOrWrongItems = new List<TransformationItemAmount>();
      var currencyItems = new List<TransformationItemAmount>();
      // An item is a currency when its id matches an item currently held in the currencies
      // collection; every other item goes to the second list and is checked against the inventory.
      foreach (var itemAmont in sourceItemAmounts ?? Enumerable.Empty<TransformationItemAmount>())
      {
        bool isCurrency = false;
        foreach (var ivCurrency in _playerSave.Currencies.ItemValues)
        {
          if (itemAmont.Item.Id == ivCurrency.Item.Id)
          {
            isCurrency = true;
            currencyItems.Add(itemAmont);
            break;
          }
        }

        if (!isCurrency)
        {
          notEnoughOrWrongItems.Add(itemAmont);
        }
      }

      // Both checks run and either one can clear the flag: e.g. enough coins but too little wood
      // gives false.
      var allSourceItemsSufficient = true;
      if (!_playerSave.Currencies.HasRequiredItemAmounts(currencyItems.ToArray()))
      {
        allSourceItemsSufficient = false;
      }
      if (!_playerSave.Inventory.HasRequiredItemAmounts(notEnoughOrWrongItems.ToArray()))
      {
        allSourceItemsSufficient = false;
      }

      DialogueManager.SetQuestVariables(quest, allSourceItemsSufficient);
    }

    /// <summary>
    /// Returns false without changing anything when the quest, its first transformation or any
    /// check fails. All checks run before any item is deleted or created.
    /// </summary>
    public bool CompleteQuest(string questId)
    {
      // load quest from the item database
      var quest = Utils.GetGameSettings()?.ItemDatabase?.GetQuest(questId);
      if (!quest)
      {
        Debug.LogError("No quest with ID " + questId + " found in item database.");
      }
      var transformation = quest?.Transformations?.FirstOrDefault();

      if (!transformation || !quest)
      {
        return false;
      }

      // join Currencies and game items for easier handling
      var availableItems = new List<ResourceItem>(); // copy from player save
      foreach (var ivItem in _playerSave.Currencies.ItemValues)
      {
        availableItems.Add(ivItem.Item);
      }

      // get amounts of currenices and regular items
      var sourceItemsRegular = new List<TransformationItemAmount>();
      var sourceItemsCurrencies = new List<TransformationItemAmount>();
      foreach (var sourceItem in transformation.SourceItems)
      {
        bool isCurrency = false;
        foreach (var availableItem in availableItems)
        {
          if (sourceItem.Item.Id == availableItem.Id)
          {
            isCurrency = true;
            sourceItemsCurrencies.Add(sourceItem);
            break;
          }
        }

        if (!isCurrency)
        {
          sourceItemsRegular.Add(sourceItem);
        }
      }

      // The rewards are split the same way, so currency rewards go to the currencies collection
      // and all others go to the inventory.
      var targetItemAmountsRegular = new List<TransformationItemAmount>();
      var targetItemAmountsCurrencies = new List<TransformationItemAmount>();
      foreach (var targetItem in transformation.TargetItems)
      {
        bool isCurrency = false;
        foreach (var availableItem in availableItems)
        {
          if (targetItem.Item.Id == availableItem.Id)
          {
            isCurrency = true;
            targetItemAmountsCurrencies.Add(targetItem);
            break;
          }
        }

        if (!isCurrency)
        {
          targetItemAmountsRegular.Add(targetItem);
        }
      }

      // get the appropriate collections
      var inventory = _playerSave.Inventory;
      var currencyInventory = _playerSave.Currencies;


      // checking if the player has the required source items
      if (!inventory.HasRequiredItemAmounts(sourceItemsRegular.ToArray()))
      {
        return false;
      }

      if (!currencyInventory.HasRequiredItemAmounts(sourceItemsCurrencies.ToArray()))
      {
        return false;
      }

      // check if bad inventory size after crafting
      if (!inventory.CanCreateItemAmounts(targetItemAmountsRegular.ToArray(), sourceItemsRegular.ToArray()))
      {
        return false;
      }

      if (!currencyInventory.CanCreateItemAmounts(targetItemAmountsCurrencies.ToArray()))
      {
        return false;
      }

      // With DestroySourceItems off, the player keeps the required items; they were only checked.
      if (quest.DestroySourceItems) {
        inventory.DeleteItemAmounts(sourceItemsRegular.ToArray());
        currencyInventory.DeleteItemAmounts(sourceItemsCurrencies.ToArray());
      }
      inventory.CreateItemAmounts(targetItemAmountsRegular.ToArray());
      
      currencyInventory.CreateItemAmounts(targetItemAmountsCurrencies.ToArray());

      // Quest is now contained within playerSave.Quests
      _playerSave.Quests.QuestCompleted(quest);

      if (CollectionChangedEvent)
      {
        // All three change events are raised even if a list of rewards or costs was empty.
        CollectionChangedEvent.Raise(_playerSave.Currencies.Id, null, null, null);
        CollectionChangedEvent.Raise(_playerSave.Inventory.Id, null, null, null);
        CollectionChangedEvent.Raise(_playerSave.Quests.Id, null, null, null);
      }

      // Raises one ItemAcquired event per regular reward entry; currency rewards raise none.
      if (targetItemAmountsRegular.Count > 0 && ItemAcquiredEvent != null)
      {
        foreach (var targetItemAmount in targetItemAmountsRegular)
        {
          ItemAcquiredEvent.Raise(_playerSave.Inventory.Id, targetItemAmount.Item.Id, targetItemAmount.Amount, null);
        }
      }

      // The completion event is raised half a second later, after this method has returned true
      // and after the change events.
      StartCoroutine(DelayedQuestCompleteEventRaiser(quest));
      return true;
    }

    public IEnumerator DelayedQuestCompleteEventRaiser(Quest quest)
    {
      yield return new WaitForSeconds(0.5f);
      QuestCompletedEvent?.Raise(quest, null, null, null);
    }

    // Methods used from YARN
    [YarnFunction("complete_quest")]
    public static bool CompleteQuestStatic(string questId)
    {
      // Looks the manager up by GameObject name on each call and returns false when no such object
      // or component exists.
      var questManager = GameObject.Find("QuestManager")?.GetComponent<QuestManager>();
      if (questManager == null)
      {
        return false;
      }
      return questManager.CompleteQuest(questId);
    }
  }
}
