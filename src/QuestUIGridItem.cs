/*
 * Grid cell for a quest giver. It shows a character icon, and on click notifies the owning
 * ManagementUIQuestListing of the first configured character, then of the stored quest or world
 * task sequence giver.
 */
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class QuestUIGridItem : MonoBehaviour
    {
        /// <summary>
        /// Only the first element is used, for the icon at Start and for the click notification.
        /// </summary>
        [SerializeField] public Character[] Character;
        [SerializeField] public GameObject QuestAvailableIndicator;
        private ManagementUIQuestListing _questListing;
        private Quest _quest;
        private DialogueWorldTaskSequenceGiver _sequenceGiver;

        [SerializeField] public Image Icon;
        
        void Start()
        {
            if (Character != null && Character.Length > 0)
            {
                Icon.sprite = Character[0]?.Icon;
            }
        }

        /// <summary>
        /// Clears the quest and hides the availability indicator, but leaves any stored sequence
        /// giver in place.
        /// </summary>
        public void Init(ManagementUIQuestListing listing)
        {
            _questListing = listing;
            _quest = null;
            QuestAvailableIndicator.SetActive(false);
        }
        
        /// <summary>
        /// A null quest changes nothing and keeps the earlier state.
        /// </summary>
        public void Init(Quest quest, ManagementUIQuestListing listing)
        {
            if (quest == null)
            {
                return;
            }

            _questListing = listing;
            _quest = quest;

            Icon.sprite = quest.Character?.Icon;
        }

        public void Init(DialogueWorldTaskSequenceGiver worldTaskSequenceGiver, ManagementUIQuestListing listing)
        {
            if (worldTaskSequenceGiver == null)
            {
                return;
            }
            
            _questListing = listing;
            _sequenceGiver = worldTaskSequenceGiver;
            
            Icon.sprite = _sequenceGiver.Character?.Icon;
        }
        

        public void OnButtonClick()
        {
            if (_questListing == null)
            {
                return;
            }

            // The character is reported even when no quest or sequence giver is stored.
            if (Character != null && Character.Length > 0)
            {
                if (Character?[0] != null)
                {
                    _questListing.CharacterSelected(Character[0]);
                }
            }

            // A quest wins over a sequence giver when both are set.
            if (_quest != null)
            {
                _questListing.QuestSelected(_quest);
                return;
            }

            if (_sequenceGiver != null)
            {
                _questListing.DialogueWorldTaskSequenceGiverSelected(_sequenceGiver);
            }
        }
    }
}
