/*
 * Runs a real-time battle between a player and an enemy character, in which energy is both the
 * resource spent on abilities and the health that damage removes. StartBattle resets both energies
 * and UIs and builds the player's ability buttons. It also starts coroutines that recharge the
 * enemy's energy and fire enemy abilities at random intervals while BattleActive is set.
 * OnBattleAbilityUsed applies each use to both energies and ends the battle when either side
 * reaches zero or less. OnTrialEndAnswerComplete refills the player's energy when a trial's first
 * answer was right.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace WELVAZA {
    public class BattleSystemManager : MonoBehaviour
    {
        private List<GameObject> _buttons = new List<GameObject>();

        public bool BattleActive;
        public int EnergyPerTrial = 10;

        public float EnemyActionMinInterval = 5;
        public float EnemyActionMaxInterval = 10;

        public GameEvent BattleAbilityUsedEvent;

        public GameEvent ConsoleLogEvent;

        public BattleCharacter PlayerCharacter;
        public BattleCharacterUI PlayerCharacterUI;
        public BattleCharacter EnemyCharacter;
        public BattleCharacterUI EnemyCharacterUI;
        public GameObject AbilitiesRoot;
        public GameObject AbilityButtonPrefab;

        /// <summary>
        /// Current energies for this battle; each starts at its character's Energy, which also
        /// serves as the cap when recharging.
        /// </summary>
        private int _currentPlayerEnergy;
        private int _currentEnemyEnergy;

        public GameEvent DisplayPhoneEvent;

        public GameObject StartUIRoot;
        public TextMeshProUGUI StartUIMainText;

        private void Start() {
            StartUIRoot.SetActive(true);
        }

        public void StartBattle() {
            StartUIRoot.SetActive(false);

            // Stops the recharge and action loops of an earlier battle, so a restart does not run
            // two sets side by side.
            StopAllCoroutines();
            BattleActive = true;

            foreach (var button in _buttons)
            {
                Destroy(button);
            }
            _buttons.Clear();

            PlayerCharacterUI.Init(PlayerCharacter);
            EnemyCharacterUI.Init(EnemyCharacter);

            _currentEnemyEnergy = EnemyCharacter.Energy;
            _currentPlayerEnergy = PlayerCharacter.Energy;

            foreach (var ability in PlayerCharacter.Abilities)
            {
                GameObject button = Instantiate(AbilityButtonPrefab, AbilitiesRoot.transform);
                var abilityButton = button.GetComponent<BattleAbilityButton>();
                abilityButton.Init(ability, PlayerCharacter);
                _buttons.Add(button);
            }

            StartCoroutine(StartRoutine());
            StartCoroutine(EnemyEnergyRechargeRoutine());
            StartCoroutine(EnemyActionsRoutine());
        }

        /// <summary>
        /// Raises DisplayPhoneEvent one frame after the battle starts rather than inside
        /// StartBattle.
        /// </summary>
        public IEnumerator StartRoutine() {
            yield return null;
            DisplayPhoneEvent.Raise();
        }

        /// <summary>
        /// Loops by starting a new copy of itself and waiting on it after each step, and the chain
        /// ends at the first check that finds BattleActive false. With an interval of 1, an amount
        /// of 10 and Energy 100, energy goes 85, 95, 100 and then stays at 100.
        /// </summary>
        public IEnumerator EnemyEnergyRechargeRoutine() {
            yield return null;

            if (BattleActive) {
                yield return new WaitForSeconds(EnemyCharacter.EnergyRechargeInterval);

                _currentEnemyEnergy += EnemyCharacter.EnergyRechargeAmount;

                if (_currentEnemyEnergy > EnemyCharacter.Energy) {
                    _currentEnemyEnergy = EnemyCharacter.Energy;
                }

                EnemyCharacterUI.UpdateEnergy(_currentEnemyEnergy);

                yield return StartCoroutine(EnemyEnergyRechargeRoutine());
            }
        }

        public IEnumerator EnemyActionsRoutine() {
            yield return null;

            if (BattleActive) {
                yield return new WaitForSeconds(Random.Range(EnemyActionMinInterval, EnemyActionMaxInterval));

                // The integer overload of Random.Range excludes its upper bound, so the index runs
                // from 0 to Length - 1.
                var ability = EnemyCharacter.Abilities[Random.Range(0, EnemyCharacter.Abilities.Length)];

                // BattleActive is checked again because the battle may have ended during the wait.
                // The energy test is strict, so an enemy with 20 energy cannot use an ability that
                // costs 20.
                if (BattleActive && _currentEnemyEnergy > ability.EnergyCost && BattleAbilityUsedEvent != null) {
                    BattleAbilityUsedEvent.Raise(EnemyCharacter, ability);
                }

                yield return StartCoroutine(EnemyActionsRoutine());
            }
        }

        public void OnBattleAbilityUsed(BattleCharacter character, BattleAbility ability) {
            // The +1 makes MaxDamage reachable: with 5 and 10 the damage is anywhere from 5 to 10.
            var damage = Random.Range(ability.MinDamage, ability.MaxDamage + 1);

            if (ConsoleLogEvent != null) {
                ConsoleLogEvent.Raise(string.Format("{0} used {1} ability and it hit for {2} damage! ", character.Name, ability.Name, damage));
            }

            // The side using the ability pays its cost from its own energy, and the other side
            // loses the damage from theirs.
            if (character == PlayerCharacter) {
                EnemyCharacterUI.OnHit(ability, damage);
                _currentEnemyEnergy -= damage;
                _currentPlayerEnergy -= ability.EnergyCost;
            } else {
                PlayerCharacterUI.OnHit(ability, damage);
                _currentEnemyEnergy -= ability.EnergyCost;
                _currentPlayerEnergy -= damage;
            }

            EnemyCharacterUI.UpdateEnergy(_currentEnemyEnergy);
            PlayerCharacterUI.UpdateEnergy(_currentPlayerEnergy);

            if (_currentEnemyEnergy <= 0 || _currentPlayerEnergy <= 0) {
                string message = "";
                // The enemy is checked first, so if both sides reach zero on the same hit the
                // player wins.
                if (_currentEnemyEnergy <= 0) {
                    message = "YOU WON OMG! Congratulations! The machine is now working as intended.";
                } else {
                    message = "Virus wins! Now the machine keeps working all wrong and everything is bad.";
                }

                StartUIRoot.SetActive(true);
                StartUIMainText.text = message;

                // Clearing the flag lets the enemy loops end at their next check.
                BattleActive = false;
            }
        }

        /// <summary>
        /// Only a correct first answer earns energy, capped at the character's Energy: with a cap
        /// of 100, a recharge of 10 and 95 current, energy becomes 100.
        /// </summary>
        public void OnTrialEndAnswerComplete(Trial trial, TrialPerformance performance) {
            if (performance.FirstAnswerCorrect) {
                _currentPlayerEnergy += PlayerCharacter.EnergyRechargeAmount;

                if (_currentPlayerEnergy > PlayerCharacter.Energy) {
                    _currentPlayerEnergy = PlayerCharacter.Energy;
                }

                PlayerCharacterUI.UpdateEnergy(_currentPlayerEnergy);
            }
        }
    }
}
