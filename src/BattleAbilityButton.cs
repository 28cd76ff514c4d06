/*
 * Shows one ability with its icon, name, cost and cooldown, and raises BattleAbilityUsedEvent with
 * its character and ability when clicked. OnBattleAbilityUsed starts the cooldown only when the
 * used pair is this button's own. Update then counts the cooldown down each frame and re-enables
 * the button once it runs out.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BattleAbilityButton : MonoBehaviour
    {
        public GameEvent BattleAbilityUsedEvent;

        private BattleCharacter _character;
        private BattleAbility _ability;
        /// <summary>
        /// A negative value means no cooldown is running; Update treats zero or more as cooling
        /// down.
        /// </summary>
        private float _cooldownRemaining = -1;

        public Button Button;
        public Image Icon;
        public TextMeshProUGUI Name;
        public TextMeshProUGUI Cost;
        public TextMeshProUGUI Cooldown;

        public bool UseAsButton = true;

        public void Init(BattleAbility ability, BattleCharacter character) {
            _character = character;
            _ability = ability;

            Icon.sprite = ability.Icon;
            Name.text = ability.Name;
            Cost.text = ability.EnergyCost.ToString();

            _cooldownRemaining = -1;
            // With UseAsButton off the button stays disabled, because Update re-enables it only
            // when UseAsButton is set.
            if (!UseAsButton) {
                Button.enabled = false;
            }
        }

        public void OnClick() {
            if (BattleAbilityUsedEvent != null) {
                BattleAbilityUsedEvent.Raise(_character, _ability);
            }
        }

        private void Update() {
            // With a 3 second cooldown the text counts down from 3.0 until the value drops below
            // zero, then clears; a cooldown of 0 still blocks the button for one frame.
            if (_cooldownRemaining >= 0) {
                _cooldownRemaining -= Time.deltaTime;
                Button.enabled = false;
                Cooldown.text = _cooldownRemaining.ToString("0.0");
            } else {
                Cooldown.text = "";
                if (UseAsButton) {
                    Button.enabled = true;
                }
            }
        }

        public void OnBattleAbilityUsed(BattleCharacter character, BattleAbility ability) {
            // Compares references, so a different character using the same ability does not lock
            // this button.
            if (_character == character && _ability == ability) {
                Button.enabled = false;
                _cooldownRemaining = _ability.Cooldown;
            }
        }
    }
}
