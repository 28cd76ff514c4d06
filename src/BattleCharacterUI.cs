/*
 * Displays one combatant. Init shows the combatant's name, energy and image and builds one ability
 * button per ability. UpdateEnergy refreshes the energy number. OnHit briefly shows the icon of
 * the ability that hit and the damage, with a shake. A second Init destroys the buttons made by
 * the previous one before building new ones.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class BattleCharacterUI : MonoBehaviour
    {
        /// <summary>
        /// Buttons created by the last Init, kept so the next Init can destroy them.
        /// </summary>
        private List<GameObject> _buttons = new List<GameObject>();
        private BattleCharacter _character;

        public TextMeshProUGUI Name;
        public TextMeshProUGUI EnergyAmount;
        public TextMeshProUGUI HitText;
        public Image HitImage;
        public Image CharacterImage;

        public GameObject AbilityPrefab;
        public GameObject AbilityRoot;

        public void Init(BattleCharacter character) {
            foreach (var button in _buttons)
            {
                Destroy(button);
            }
            _buttons.Clear();

            _character = character;
            Name.text = character.Name;
            EnergyAmount.text = character.Energy.ToString();
            CharacterImage.sprite = character.CharacterImage;

            foreach (var ability in character.Abilities)
            {
                GameObject button = Instantiate(AbilityPrefab, AbilityRoot.transform);
                var abilityButton = button.GetComponent<BattleAbilityButton>();
                abilityButton.Init(ability, character);
                _buttons.Add(button);
            }

            // The hit display starts hidden until OnHit shows it.
            HitImage.enabled = false;
            HitText.enabled = false;
        }

        public void OnHit(BattleAbility ability, int damage) {
            StartCoroutine(OnHitRoutine(ability, damage));
        }

        public void UpdateEnergy(int energy) {
            EnergyAmount.text = energy.ToString();
        }

        /// <summary>
        /// Shows the icon and damage for one second, while DOShakePosition shakes the image for
        /// half a second with a strength of 100.
        /// </summary>
        public IEnumerator OnHitRoutine(BattleAbility ability, int damage) {
            HitImage.enabled = true;
            HitText.enabled = true;

            HitImage.sprite = ability.Icon;
            HitText.text = damage.ToString();

            HitImage.transform.DOShakePosition(.5f, 100);

            yield return new WaitForSeconds(1f);

            HitImage.enabled = false;
            HitText.enabled = false;
        }
    }
}
