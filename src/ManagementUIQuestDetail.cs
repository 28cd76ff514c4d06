/*
 * Fills a detail card for one of three sources: a Quest, a plain Character, or a
 * DialogueWorldTaskSequenceGiver. Each Init overload first calls Reset, which clears the stored
 * sources and texts, hides Requirements and Rewards and destroys earlier spawned rows. It then
 * sets at most one source and calls InitTexts. Quests also get requirement and reward rows built
 * from their first transformation, while sequence givers get a single CraftingTokenItem reward
 * row. Each Init ends by forcing a layout rebuild so the card is re-measured at once.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA {
  public class ManagementUIQuestDetail : MonoBehaviour {
    private PlayerSaveManager _saveManager;
    private QuestManager _questManager;
    private Character _character;
    private Quest _quest;
    private DialogueWorldTaskSequenceGiver _sequenceGiver;

    public Image Icon;
    public Image QuestIndicator;
    public TextMeshProUGUI MainHeader;
    public TextMeshProUGUI SecondaryHeader;
    public TextMeshProUGUI FlavorText;
    public GameObject Requirements;
    public GameObject Rewards;
    public GameObject LinkedObjectPrefab;
    /// <summary>
    /// Every instantiated row is tracked here so that Reset can destroy it on the next Init.
    /// </summary>
    public List<GameObject> _linkedObjects = new List<GameObject>();
    public ResourceItem CraftingTokenItem;
    
    public void Init(Quest quest, QuestManager questManager) {
      Reset();

      // A null quest leaves the card blank after Reset.
      if (quest == null) return;

      _quest = quest;
      _questManager = questManager;

      if (_saveManager == null) {
        _saveManager = Utils.GetPlayerSaveManager();
      }
      
      InitTexts();
      InitLinkedQuestMaterials();
      LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    public void Init(Character character) {
      Reset();
      
      _character = character;

      if (_saveManager == null) {
        _saveManager = Utils.GetPlayerSaveManager();
      }
      
      InitTexts();
      LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    /// <summary>
    /// A giver with no Sequence but with a Character is shown as that plain character. A giver with
    /// neither still goes through InitTexts as a sequence giver, which leaves the sequence texts
    /// empty.
    /// </summary>
    public void Init(DialogueWorldTaskSequenceGiver sequenceGiver) {
      Reset();
      
      if (sequenceGiver == null) return;

      _sequenceGiver = sequenceGiver;

      if (_sequenceGiver?.Sequence == null) {
        if (_sequenceGiver?.Character != null) {
          _character = sequenceGiver.Character;
          _sequenceGiver = null;
        }
      }

      InitTexts();

      // Only a giver with a Sequence gets the token reward row. It shows an amount of "1" and
      // passes the same false flag used for quest reward rows.
      if (_sequenceGiver?.Sequence != null) {
        Rewards.SetActive(true);
        
        var linkedObject = Instantiate(LinkedObjectPrefab, Rewards.transform);
        _linkedObjects.Add(linkedObject);
        var invUIItem = linkedObject.GetComponent<InventoryUIGridItem>();
        if (invUIItem != null) {
          invUIItem.InitRecipeMaterial(CraftingTokenItem, "1", false);
        }
      }
      
      LayoutRebuilder.ForceRebuildLayoutImmediate(GetComponent<RectTransform>());
    }

    /// <summary>
    /// Priority runs quest, then sequence giver, then character. Only the character branch hides
    /// the secondary header and the quest indicator; SecondaryHeader.text keeps the empty value set
    /// by Reset.
    /// </summary>
    public void InitTexts() {
      if (_quest != null) {
        MainHeader.text = _quest.Character.Name;
        SecondaryHeader.gameObject.SetActive(true);
        QuestIndicator.gameObject.SetActive(true);
        SecondaryHeader.text = _quest.DisplayName;
        FlavorText.text = _quest.Flavor;
        Icon.sprite = _quest.Character?.Icon;
      } else if (_sequenceGiver != null) {
        MainHeader.text = _sequenceGiver.Character?.Name;
        SecondaryHeader.gameObject.SetActive(true);
        QuestIndicator.gameObject.SetActive(true);
        SecondaryHeader.text = _sequenceGiver.Sequence?.DisplayName;
        FlavorText.text = _sequenceGiver.Sequence?.Description;
        Icon.sprite = _sequenceGiver.Character?.Icon;
      } else if (_character != null) {
        MainHeader.text = _character.Name;
        SecondaryHeader.gameObject.SetActive(false);
        QuestIndicator.gameObject.SetActive(false);
        FlavorText.text = _character.Flavor;
        Icon.sprite = _character.Icon;
      }
    }

    /// <summary>
    /// Requirement rows show owned/required. The owned count sums every inventory and currency
    /// entry whose item id matches, so an item held in both places counts twice. For example, 3 in
    /// inventory and 2 in currencies against 4 required shows "5/4" with the satisfied flag true.
    /// </summary>
    public void InitLinkedQuestMaterials() {
      if (_quest == null) {
        Requirements.SetActive(false);
        Rewards.SetActive(false);
        return;
      }
      
      // Only the first transformation is shown. With none, both sections stay hidden as Reset left
      // them.
      var transformation = _quest.Transformations?.FirstOrDefault();
      var inventory = _saveManager?.CurrentPlayerSave?.Inventory;
      var currencies = _saveManager?.CurrentPlayerSave?.Currencies;

      if (transformation) {
        var hasSourceItems = transformation.SourceItems != null && transformation.SourceItems.Length > 0;
        Requirements.SetActive(hasSourceItems);
        foreach (var source in transformation.SourceItems) {
          var item = source.Item as ResourceItem;
          var linkedObject = Instantiate(LinkedObjectPrefab, Requirements.transform);
          _linkedObjects.Add(linkedObject);
          var invUIItem = linkedObject.GetComponent<InventoryUIGridItem>();
          if (invUIItem != null) {
            var inInventory = 0;
            if (inventory != null) {
              foreach (var itemAmount in inventory.ItemValues) {
                if (itemAmount.Item == null) continue;
                
                if (itemAmount.Item.Id == item.Id) inInventory += itemAmount.Amount;
              }
            }

            if (currencies != null) {
              foreach (var itemAmount in currencies.ItemValues) {
                if (itemAmount.Item == null) continue;
                
                if (itemAmount.Item.Id == item.Id) inInventory += itemAmount.Amount;
              }
            }
            
            invUIItem.InitRecipeMaterial(item, $"{inInventory}/{source.Amount}", inInventory >= source.Amount);
          }
        }

        var hasTargetItems = transformation.TargetItems != null && transformation.TargetItems.Length > 0;
        Rewards.SetActive(hasTargetItems);
        // Reward rows show only the target amount, never a progress fraction.
        foreach (var target in transformation.TargetItems) {
          var item = target.Item as ResourceItem;

          var linkedObject = Instantiate(LinkedObjectPrefab, Rewards.transform);
          _linkedObjects.Add(linkedObject);
          var invUIItem = linkedObject.GetComponent<InventoryUIGridItem>();
          if (invUIItem != null) {
            invUIItem.InitRecipeMaterial(item, $"{target.Amount}", false);
          }
        }
      }
    }

    /// <summary>
    /// Runs at the start of every Init. Destroy removes the rows at the end of the frame, but the
    /// list is cleared immediately.
    /// </summary>
    public void Reset() {
      _character = null;
      _quest = null;
      _sequenceGiver = null;
      MainHeader.text = "";
      SecondaryHeader.text = "";
      FlavorText.text = "";
      Icon.sprite = null;
      
      Requirements.gameObject.SetActive(false);
      Rewards.gameObject.SetActive(false);
      foreach (GameObject linkedObject in _linkedObjects) {
        Destroy(linkedObject);
      }
      _linkedObjects.Clear();
    }
  }
}
