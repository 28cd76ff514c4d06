/*
 * Tracks the robot's experience and level in the experience-level collection from the player save,
 * and awards experience for trials whose first answer is correct. GainExperience adds the
 * experience and compares it with the current level's cap from the RobotExperienceLevels table in
 * game settings. When the cap is reached, the level goes up by one and the surplus carries over.
 * Each gain ends by raising CollectionChangedEvent with the collection id, which displays match
 * against their own collection. Level and experience entries are found by a word in their item
 * names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Handles application behaviour when card tasks are successfully completed. 
    /// </summary>
    public class RobotExperienceLevelManager : MonoBehaviour
    {
        private int[] _experienceLevels;

        /// <summary>
        /// Awarded once for each trial whose first answer is correct.
        /// </summary>
        public int ExperienceGainedPerCorrectAnswer = 10;

        public ResourceCollection RobotExperienceLevelCollection;
        public ResourceItem LevelItem;
        public ResourceItem ExperienceItem;

        public GameEvent CollectionChangedEvent;
        public GameEvent LevelGainedEvent;
        public GameEvent LogToConsoleEvent;

        // Start is called before the first frame update
        void Start()
        {
            PlayerSaveManager psm = Utils.GetPlayerSaveManager();
            RobotExperienceLevelCollection = psm?.CurrentPlayerSave?.ExperienceLevels;

            if (RobotExperienceLevelCollection == null)
            {
                Debug.LogError("Could not assign RobotExperienceLevel in RobotExperienceManager!");
                // After this early return the level table stays null, no first broadcast is sent,
                // and every cap reads as -1.
                return;
            }

            _experienceLevels = PersistentDataManager.Instance.gameSettings.RobotExperienceLevels;
            // The first broadcast waits one frame, so listeners that find their collection in
            // Start have done so by then.
            StartCoroutine(DelayedStart());
        }

        public IEnumerator DelayedStart()
        {
            yield return null;

            if (CollectionChangedEvent != null)
            {
                CollectionChangedEvent.Raise(RobotExperienceLevelCollection.Id);
            }
        }

        public void OnTrialEndAnswerComplete(Trial trial, TrialPerformance performance)
        {
            if (performance.FirstAnswerCorrect)
                GainExperience(ExperienceGainedPerCorrectAnswer);
        }

        public void GainExperience(int amount)
        {
            ResourceItemValue experience = GetExperienceItemValue();
            ResourceItemValue levels = GetLevelItemValue();

            if (experience == null || levels == null)
                return;

            experience.Amount += amount;

            int experienceCap = GetCurrentLevelExperienceCap();

            // For example, at a cap of 100 with 90 experience, gaining 30 gives 120, so the level
            // goes up by one and experience drops to 20. Only one level is gained per call, even
            // when the surplus passes the next cap.
            if (experienceCap > 0 && experience.Amount >= experienceCap)
            {
                int experienceRemaining = experience.Amount - experienceCap;

                levels.Amount += 1;
                experience.Amount = experienceRemaining;

                LevelGainedEvent?.Raise(levels.Amount);
                LogToConsoleEvent?.Raise($"REI-O saavutti tason {levels.Amount}!");
            }

            // When the level is past the end of the table the cap is -1, and experience is held at
            // 0.
            if (experienceCap < 0)
                experience.Amount = 0;

            if (CollectionChangedEvent != null)
            {
                CollectionChangedEvent.Raise(RobotExperienceLevelCollection.Id);
            }
        }

        public int GetCurrentLevelExperienceCap()
        {
            ResourceItemValue levels = GetLevelItemValue();

            // The current level indexes the table. For example, with a five-entry table, level 5
            // gets -1.
            if (levels != null && _experienceLevels != null && _experienceLevels.Length > levels.Amount)
                return _experienceLevels[levels.Amount];

            return -1;
        }
        public ResourceItemValue GetExperienceItemValue()
        {
            if (RobotExperienceLevelCollection == null) return null;

            foreach (ResourceItemValue itemValue in RobotExperienceLevelCollection.ItemValues)
            {
                // The first entry whose lower-case name contains the word is returned. A name
                // containing both words would be matched by both finders.
                if (itemValue.Item.name.ToLower().Contains("experience"))
                    return itemValue;
            }
            return null;
        }

        public ResourceItemValue GetLevelItemValue()
        {
            if (RobotExperienceLevelCollection == null) return null;

            foreach (ResourceItemValue itemValue in RobotExperienceLevelCollection.ItemValues)
            {
                if (itemValue.Item.name.ToLower().Contains("level"))
                    return itemValue;
            }

            return null;
        }
    }
}
