/*
 * Transformation condition comparing the saved robot level with a threshold. By default it passes
 * at or above RobotLevel; with the flag cleared it passes only strictly below RobotLevel.
 */
using UnityEngine;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/Collection/ItemTransformationConditions/RobotLevelItemTransformationCondition", order = 0)]
    public class RobotLevelItemTransformationCondition : BaseItemTransformationCondition
    {
        public int RobotLevel;
        public bool CurrentRobotLevelSameOrExceedsConditionLevel = true;
        
        public string LevelTooLowMessage = "REI-O ei ole vielä tarpeeksi korkealla tasolla!";
        public string LevelTooHighMessage = "REI-O on liian korkealla tasolla!";

        public override string GetNotSatisfiedMessage()
        {
            // The message follows the failing direction: requiring the level to be reached yields
            // the too-low text, and the opposite mode yields the too-high text.
            return CurrentRobotLevelSameOrExceedsConditionLevel ? LevelTooLowMessage : LevelTooHighMessage;
        }

        public override bool IsSatisfied()
        {
            var playerSaveManager = Utils.GetPlayerSaveManager();

            if (playerSaveManager == null)
            {
                return false;
            }

            var robotLevel = Utils.GetRobotLevel(playerSaveManager.CurrentPlayerSave);

            // A negative level fails in both modes.
            if (robotLevel < 0)
            {
                return false;
            }

            // With RobotLevel 3, level 3 passes in the default mode but fails in the other mode,
            // because that mode uses a strict less-than.
            if (CurrentRobotLevelSameOrExceedsConditionLevel && robotLevel >= RobotLevel)
            {
                return true;
            }

            if (!CurrentRobotLevelSameOrExceedsConditionLevel && robotLevel < RobotLevel)
            {
                return true;
            }

            return false;
        }
    }
}
