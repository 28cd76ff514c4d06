/*
 * A quest-list row that stands for either a quest or a world task sequence giver. Each Init
 * overload fills the icon and two text lines from the character and title, and tints the
 * background by kind. A click forwards the stored object to the owning ManagementUIQuestListing.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ManagementUIQuestListingItem : MonoBehaviour
    {
        [SerializeField] public UnityEngine.Color QuestBackgroundColor = UnityEngine.Color.cyan;
        [SerializeField] public UnityEngine.Color WorldTaskBackgroundColor = UnityEngine.Color.magenta;
        [SerializeField] public Image Background;
        
        private ManagementUIQuestListing _questListing;
        private Quest _quest;
        private DialogueWorldTaskSequenceGiver _sequenceGiver;
        
        [SerializeField] public Image Icon;
        [SerializeField] public TextMeshProUGUI MainText;
        [SerializeField] public TextMeshProUGUI SecondaryText;
        
        /// <summary>
        /// A null quest returns before anything is stored, so the row keeps its earlier content and
        /// click target.
        /// </summary>
        public void Init(Quest quest, ManagementUIQuestListing listing)
        {
            if (quest == null)
            {
                return;
            }

            if (Background)
            {
                Background.color = QuestBackgroundColor;
            }
            
            _questListing = listing;
            _quest = quest;

            Icon.sprite = quest.Character?.Icon;
            // Without a character, the name line is blank and the icon sprite is cleared.
            MainText.text = quest.Character != null ? quest.Character.Name : "";
            SecondaryText.text = quest.DisplayName;
        }
        
        public void Init(DialogueWorldTaskSequenceGiver worldTaskSequenceGiver, ManagementUIQuestListing listing)
        {
            if (worldTaskSequenceGiver == null)
            {
                return;
            }
            
            if (Background)
            {
                Background.color = WorldTaskBackgroundColor;
            }
            
            _questListing = listing;
            _sequenceGiver = worldTaskSequenceGiver;
            
            Icon.sprite = _sequenceGiver.Character?.Icon;
            MainText.text = _sequenceGiver.Character != null ? _sequenceGiver.Character.Name : "";
            SecondaryText.text = _sequenceGiver.Sequence?.DisplayName;
        }

        public void OnButtonClick()
        {
            if (_questListing == null)
            {
                return;
            }

            // The quest takes precedence. Neither Init clears the other field, so a row that was
            // given both forwards only the quest.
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
