/*
 * Links the saved player energy to gameplay. On start it takes the energy object from the current
 * save and the settings from persistent game data, then raises the energy-changed event one frame
 * later. After that it adds or changes energy as trial answers come in and raises the event after
 * each change. If the save energy or the event is missing, Start logs an error and stops before
 * the settings are replaced.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace WELVAZA
{
    public class ActionEnergyManager : MonoBehaviour
    {
        public GameEvent PlayerActionEnergyChangedEvent;
        public ActionEnergy PlayerActionEnergy;
        public ActionEnergySettings EnergySettings;

        private void Start()
        {
            var playerSave = Utils.GetPlayerSaveManager();
            PlayerActionEnergy = playerSave?.CurrentPlayerSave?.Energy;

            if (PlayerActionEnergy == null)
            {
                Debug.LogError("Could not assign PlayerActionEnergy in ActionEnergyManager.");
                return;
            }

            if (PlayerActionEnergyChangedEvent == null)
            {
                Debug.LogError("No PlayerActionEnergyChanged event set in ActionEnergyManager");
                return;
            }

            EnergySettings = PersistentDataManager.Instance.gameSettings.ActionEnergySettings;

            // The coroutine resumes on the next frame, so the first raise comes after every Start
            // of this frame has run.
            StartCoroutine(DelayedEventRaise());
        }

        public void BroadcastChange()
        {
            PlayerActionEnergyChangedEvent?.Raise(null);
        }

        public IEnumerator DelayedEventRaise()
        {
            yield return null;
            PlayerActionEnergyChangedEvent?.Raise(null);
        }

        public void OnTrialAnswerRegistered(Trial trial, TrialAnswer trialAnswer, bool correct)
        {
            var trialType = trial?.TrialType as PhoneTrialType;
            if (trialType == null || trialAnswer == null)
            {
                return;
            }

            // Example: a base gain of 1 and a trial-type multiplier of 2 add 2, still capped at
            // MaxEnergy; GainEnergy ignores a negative product.
            var baseEnergyGain = correct
                ? EnergySettings.BaseEnergyGainPerCorrectAnswer
                : EnergySettings.BaseEnergyGainPerIncorrectAnswer;

            var trialTypeMulti = trialType.TrialTypeActionEnergyMultiplier;

            PlayerActionEnergy?.GainEnergy(baseEnergyGain * trialTypeMulti);
            PlayerActionEnergyChangedEvent?.Raise(null);
        }

        public void ChangeInEnergyAmount(int change)
        {
            // Goes through ChangeEnergy, so a negative change is subtracted down to zero.
            PlayerActionEnergy.ChangeEnergy(change);
            BroadcastChange();
        }
    }
}
