/*
 * Shows the robot's level as text and its experience toward that level's cap as a progress bar.
 * Start gets the experience-level collection from the player save and the cap table from game
 * settings. OnEnable and change notifications redraw from the collection. Level and experience
 * entries are found by a word in their item names, not by fixed item references.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace WELVAZA
{
    /// <summary>
    /// Displays player's robot experience level as a progress bar.
    /// </summary>
    public class ExperienceDisplay : MonoBehaviour
    {
        public TextMeshProUGUI LevelAmountText;
        public ProgressBar ProgressBar;

        private ResourceCollection RobotExperienceLevelCollection;

        private int[] _experienceLevels;

        void Start()
        {
            PlayerSaveManager psm = Utils.GetPlayerSaveManager();
            RobotExperienceLevelCollection = psm?.CurrentPlayerSave?.ExperienceLevels;


            if (RobotExperienceLevelCollection == null)
                Debug.LogError("Could not assign RobotExperienceLevel in ExperienceDisplay!");

            // Indexed by level: each element is the experience cap of that level.
            _experienceLevels = PersistentDataManager.Instance.gameSettings.RobotExperienceLevels;
        }

        /// <summary>
        /// On the first enable this runs before Start, so the collection is still null and nothing
        /// is drawn.
        /// </summary>
        private void OnEnable()
        {
            if (RobotExperienceLevelCollection != null)
            {
                OnCollectionChanged(RobotExperienceLevelCollection.Id);
            }
        }

        public void OnCollectionChanged(string collectionId)
        {
            if (RobotExperienceLevelCollection != null && RobotExperienceLevelCollection.Id == collectionId && ProgressBar != null)
            {
                // These -1 values stay in place when the matching entry is missing.
                string levelAmount = "-1";
                int expAmount = -1;
                int currentExpCap = 0;

                foreach (ResourceItemValue itemValue in RobotExperienceLevelCollection.ItemValues)
                {
                    // Names are compared in lower case, and "experience" is checked first, so a
                    // name containing both words counts as experience.
                    if (itemValue.Item.name.ToLower().Contains("experience"))
                    {
                        expAmount = itemValue.Amount;
                    }
                    else if (itemValue.Item.name.ToLower().Contains("level"))
                    {
                        levelAmount = itemValue.Amount.ToString();
                        currentExpCap = GetCurrentLevelExperienceCap(itemValue.Amount);
                    }
                }

                // For example, 40 experience against a cap of 100 gives 0.4. A level past the end
                // of the table has a cap of -1, which gives a negative fill and an empty label.
                float progressBarFill = expAmount * 1f / (currentExpCap * 1f);
                string progressBarLabel = currentExpCap > 0 ? $"{expAmount} / {currentExpCap}" : "";

                ProgressBar.SetFill(progressBarFill, progressBarLabel);

                if (LevelAmountText != null)
                    LevelAmountText.text = levelAmount ?? "";
            }
        }

        public int GetCurrentLevelExperienceCap(int level)
        {
            // For example, with a five-entry table, level 3 returns element 3, while level 5
            // returns -1.
            if (_experienceLevels != null && _experienceLevels.Length > level)
                return _experienceLevels[level];

            return -1;
        }
    }
}
