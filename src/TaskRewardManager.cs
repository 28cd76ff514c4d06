/*
 * Adds the configured currency reward to the player's currency collection for each trial whose
 * first answer is correct. The collection is looked up in Start, and no rewards are given while it
 * is unset.
 */
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Gives resources as rewards. 
    /// </summary>
    public class TaskRewardManager : MonoBehaviour
    {
        public ResourceItemValue TaskAppCorrectTrialReward;

        private ResourceCollection _currencyCollection;

        // Start is called before the first frame update
        void Start()
        {
            var saveManager = Utils.GetPlayerSaveManager();

            if (saveManager != null)
            {
                _currencyCollection = saveManager.CurrentPlayerSave.Currencies;
            }
        }

        public void OnTrialEndAnswerComplete(Trial trial, TrialPerformance perf)
        {
            if (perf.FirstAnswerCorrect && _currencyCollection != null)
            {
                _currencyCollection.AddItemValue(TaskAppCorrectTrialReward, true);
            }
        }
    }
}
