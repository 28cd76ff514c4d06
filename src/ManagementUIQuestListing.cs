/*
 * A ManagementUITab that lists characters as QuestUIGridItem rows, shows a detail card for the
 * selected quest, sequence giver or character, and starts the selected activity. Init, called by
 * ManagementUIManager when the tab opens, looks up managers and refreshes the rows. ResetQuests
 * marks characters that have a current quest, then ResetWorldTasks rebinds rows whose character
 * has a sequence giver in the scene. Each selection method stores one selection and runs
 * ItemDetailDisplayRoutine. A quest starts at once, or, when FillTransitionEvent is set, across
 * OnTransitionFilled and OnTransitionCleared.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA {
  public class ManagementUIQuestListing : ManagementUITab {
    private ManagementUIManager _uiManager;
    private QuestManager _questManager;
    private CharacterDialogueManager _characterDialogueManager;
    /// <summary>
    /// Found once, in Start or on first use in ResetWorldTasks, and then reused. Givers created
    /// later are not picked up.
    /// </summary>
    private DialogueWorldTaskSequenceGiver[] _dialogueWorldTaskSequenceGivers;
    public GameObject ItemListRoot;
    
    // detail
    public List<GameObject> ListingItems = new();
    
    public GameObject ItemDetail;
    public GameObject ItemDetailRoot;
    public GameObject ItemDetailMask;
    public GameEvent ItemValueSelectedEvent;
    private Character _selectedCharacter;
    private Quest _selectedQuest;
    private DialogueWorldTaskSequenceGiver _selectedSequenceGiver;
    public ItemDatabase ItemDatabase;
    /// <summary>
    /// Set by StartQuest, even when it returns early. While it is true, OnTransitionFilled
    /// teleports and OnTransitionCleared raises StartQuestEvent.
    /// </summary>
    private bool _startingQuest;

    public GameEvent FillTransitionEvent;
    public GameEvent ClearTransitionEvent;
    public GameEvent StartQuestEvent;
    public GameEvent StartDialogueWorldTaskSequenceEvent;

    private void Start() {
      if (_dialogueWorldTaskSequenceGivers == null) {
        _dialogueWorldTaskSequenceGivers = FindObjectsOfType<DialogueWorldTaskSequenceGiver>();
      }
    }

    public override void Init(ManagementUIManager manager) {
      _uiManager = manager;
      ColorTabObjects();
      if (ItemDetailMask != null) ItemDetailMask.gameObject.SetActive(true);
      _questManager = Utils.GetQuestManager();
      _characterDialogueManager = Utils.GetCharacterDialogueManager();
      ItemDatabase = Utils.GetGameSettings()?.ItemDatabase;
      UpdateListing();
    }

    public void UpdateListing()
    {
      ResetQuests();
      ResetWorldTasks();
    }

    /// <summary>
    /// Binds each row to the first current-quest dialogue of its characters that carries a Quest,
    /// and lights the indicator. If dialogues exist but none has a Quest, the row keeps its
    /// previous state. With no dialogues, the row is reset with Init(this).
    /// </summary>
    public void ResetQuests() {
      foreach (var g in ListingItems) {
        var ui = g.GetComponent<QuestUIGridItem>();

        var dialogues = new List<CharacterDialogue>();
        foreach (var character in ui.Character) {
          if (_characterDialogueManager.GetCurrentQuest(character) != null) {
            dialogues.Add(_characterDialogueManager.GetCurrentQuest(character));
          }
        }

        if (dialogues.Count > 0) {
          foreach (var dialogue in dialogues) {
            if (!dialogue.Quest) continue;
            ui.Init(dialogue.Quest, this);
            ui.QuestAvailableIndicator.SetActive(true);
            break;
          }
        } else {
          ui.Init(this);
        }
      }
    }

    /// <summary>
    /// Runs after ResetQuests, so a row whose character has a giver is overwritten and its
    /// indicator then reflects only whether the giver has a Sequence. Each giver binds to its first
    /// matching row; when givers share a character, the last one processed wins.
    /// </summary>
    public void ResetWorldTasks() {
      if (_dialogueWorldTaskSequenceGivers == null) {
        _dialogueWorldTaskSequenceGivers = FindObjectsOfType<DialogueWorldTaskSequenceGiver>();
      }

      foreach (var sequenceGiver in _dialogueWorldTaskSequenceGivers) {
        var found = false;
        foreach (var g in ListingItems) {
          var ui = g.GetComponent<QuestUIGridItem>();
          foreach (var character in ui.Character) {
            if (character == sequenceGiver.Character) {
              ui.Init(sequenceGiver, this);
              var available = sequenceGiver.Sequence != null;
              ui.QuestAvailableIndicator.SetActive(available);
              found = true;
              break;
            }
          }

          if (found) break;
        }
      }
    }

    /// <summary>
    /// A null character closes any open card and restores the mask. Only this path activates
    /// ItemDetailRoot.
    /// </summary>
    public void CharacterSelected(Character character) {
      if (character != null) {
        _selectedCharacter = character;
        _selectedQuest = null;
        _selectedSequenceGiver = null;
        if (ItemDetailMask != null) ItemDetailMask.gameObject.SetActive(false);
        ItemDetailRoot?.SetActive(true);
        StartCoroutine(ItemDetailDisplayRoutine());
      } else {
        if (IsDetailDisplayed(ItemDetail)) ItemDetailPopUpHide(ItemDetail);
        if (ItemDetailMask != null) ItemDetailMask?.SetActive(true);
      }
    }

    public void QuestSelected(Quest quest) {
      if (quest != null) {
        _selectedQuest = quest;
        _selectedSequenceGiver = null;
        _selectedCharacter = null;
        if (ItemDetailMask != null) ItemDetailMask.gameObject.SetActive(false);
        StartCoroutine(ItemDetailDisplayRoutine());
      }
      else { 
        ItemDetailMask.SetActive(true);
      }
    }
    
    public void DialogueWorldTaskSequenceGiverSelected(DialogueWorldTaskSequenceGiver sequenceGiver) {
      if (sequenceGiver != null) {
        _selectedQuest = null;
        _selectedCharacter = null;
        _selectedSequenceGiver = sequenceGiver;
        if (ItemDetailMask != null) ItemDetailMask.gameObject.SetActive(false);
        StartCoroutine(ItemDetailDisplayRoutine());
      }
      else { 
        ItemDetailMask.SetActive(true);
      }
    }
    /// <summary>
    /// Closes an open card and waits for its hide animation before showing the next one.
    /// ItemDetailRoot must hold a ManagementUIQuestDetail; the ?. guards only the root.
    /// </summary>
    public IEnumerator ItemDetailDisplayRoutine() {
      if (IsDetailDisplayed(ItemDetail)) {
        ItemDetailPopUpHide(ItemDetail);

        yield return new WaitForSeconds(ItemDetailDisplayHideAnimationDuration);
      }

      // Same priority as the detail card, quest then giver then character. Each branch clears the
      // other two selections.
      if (_selectedQuest != null) {
        ItemDetailRoot?.GetComponent<ManagementUIQuestDetail>().Init(_selectedQuest, _questManager);
        _selectedCharacter = null;
        _selectedSequenceGiver = null;
        ItemDetailPopUpDisplay(ItemDetail);
      } else if (_selectedSequenceGiver != null) {
        ItemDetailRoot?.GetComponent<ManagementUIQuestDetail>().Init(_selectedSequenceGiver);
        _selectedCharacter = null;
        _selectedQuest = null;
        ItemDetailPopUpDisplay(ItemDetail);
      } else if (_selectedCharacter != null) {
        ItemDetailRoot?.GetComponent<ManagementUIQuestDetail>().Init(_selectedCharacter);
        _selectedSequenceGiver = null;
        _selectedQuest = null;
        ItemDetailPopUpDisplay(ItemDetail);
      }
    }

    public void HideItemDetail() {
      if (IsDetailDisplayed(ItemDetail)) {
        ItemDetailPopUpHide(ItemDetail);
      }
    }

    /// <summary>
    /// A selected character with no quest or giver starts nothing.
    /// </summary>
    public void StartActivity() {
      if (_selectedQuest != null) {
        StartQuest();
      } else if (_selectedSequenceGiver != null) {
        StartDialogueWorldTaskSequence();
      }
    }

    public void StartQuest() {
      // Looks for the scene QuestGiver whose Character matches the selected quest's character.
      QuestGiver questGiver = System.Array.Find(FindObjectsOfType<QuestGiver>(), g => g.Character == _selectedQuest?.Character);

      _startingQuest = true;

      if (questGiver == null || StartQuestEvent == null) return;   
      
      _uiManager.Hide();
      // With a fill transition, the teleport and quest start wait for OnTransitionFilled and
      // OnTransitionCleared, which check _startingQuest.
      if (FillTransitionEvent) {
        FillTransitionEvent.Raise();
      } else {
        if (questGiver.TeleportLocation != null) {
          var manager = Utils.GetPlayerMovementManager();
          manager?.Teleport(questGiver.TeleportLocation.transform.position);
        }
        
        StartQuestEvent.Raise(_selectedQuest);
        
        _startingQuest = false;
      }
    }
    
    /// <summary>
    /// Sequences skip the transition events: they hide the panel, optionally teleport, and start
    /// immediately.
    /// </summary>
    public void StartDialogueWorldTaskSequence() {
      if (_selectedSequenceGiver == null || StartDialogueWorldTaskSequenceEvent == null) return;   
      
      _uiManager.Hide();
      if (_selectedSequenceGiver.TeleportLocation != null) {
        var manager = Utils.GetPlayerMovementManager();
        manager?.Teleport(_selectedSequenceGiver.TeleportLocation.transform.position);
      }
        
      StartDialogueWorldTaskSequenceEvent.Raise(_selectedSequenceGiver.Sequence);
        
      _startingQuest = false;
    }

    /// <summary>
    /// Teleports while the screen is covered by the fill transition, then asks for the transition
    /// to clear.
    /// </summary>
    public void OnTransitionFilled() {
      if (!_startingQuest) return;

      QuestGiver questGiver = System.Array.Find(FindObjectsOfType<QuestGiver>(), g => g.Character == _selectedQuest?.Character);

      if (questGiver == null) return;

      if (questGiver.TeleportLocation != null) {
        var manager = Utils.GetPlayerMovementManager();
        manager?.Teleport(questGiver.TeleportLocation.transform.position);
      }

      if (ClearTransitionEvent) {
        ClearTransitionEvent.Raise();
      }
    }

    /// <summary>
    /// Last step of the delayed start, which passes the stored quest to StartQuestEvent.
    /// </summary>
    public void OnTransitionCleared() {
      if (!_startingQuest) return;

      if (StartQuestEvent) {
        StartQuestEvent.Raise(_selectedQuest);
      }
    }
  }
}
