/*
 * Drives the adaptation system through whole trials and checks its rules on grading, per-node
 * progress, and when nodes open and close. Each answer sequence goes through Answer, which fills a
 * fresh TrialPerformance and then hands it to the game's AdaptationManager. Node states therefore
 * build up across calls within one test. The tests change shared game objects, such as trial
 * settings and close conditions, in place after StartGame.
 */
using System.Linq;
using UnityEngine;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>The rules the task app and the adaptation rest on: grading, progress, open and close conditions.</summary>
    public class AdaptationRuleTests : GameSceneTest
    {
        /// <summary>
        /// Replays one trial by registering each item as input and then as an answer, in that
        /// order. Only after the trial ends does the adaptation manager receive the performance, so
        /// node progress moves once per call however many answers were given.
        /// </summary>
        static TrialPerformance Answer(Trial trial, params TrialItem[] answers)
        {
            var p = new TrialPerformance(trial);
            foreach (TrialItem item in answers)
            {
                p.OnTrialAnswerInput(trial, item);
                p.OnTrialAnswer(trial);
            }
            p.OnTrialEnd(trial);
            Game.Adaptation.OnTrialEndAnswerComplete(trial, p);
            return p;
        }

        /// <summary>
        /// Reads a node's current progress from the manager's state stored under that node's id.
        /// </summary>
        static float Progress(AdaptationNode node) => Game.Adaptation.NodeStates[node.Id].ProgressValue;

        [Fact]
        public void GradingTakesTheLatestInputByIdentityOrBySettingAndTheFirstAnswerCounts()
        {
            StartGame();
            Trial trial = Game.Trial2x3;
            // This is a separate item with the same content as the right answer. By default
            // grading compares items by identity, so it counts as wrong until the setting below
            // asks for string equivalence.
            TrialItem sameText = ScriptableObject.CreateInstance<TrialItem>();
            sameText.Content = "6";
            Assert.False(Answer(trial, sameText).FirstAnswerCorrect);
            // Only the first answer decides FirstAnswerCorrect, while the latest one decides
            // IsLatestAnswerCorrect.
            var wrongThenRight = Answer(trial, trial.Items[1], trial.Correct);
            Assert.False(wrongThenRight.FirstAnswerCorrect);
            Assert.True(wrongThenRight.IsLatestAnswerCorrect());

            var setting = ScriptableObject.CreateInstance<TrialSettingValue>().Set("_value", "StringEquivalence");
            setting.Setting = ScriptableObject.CreateInstance<TrialSetting>();
            setting.Setting.name = "CorrectnessType";
            // Replacing the trial's settings in place makes the same-text item count as right.
            trial.TrialSettings = new[] { setting };
            Assert.True(Answer(trial, sameText).FirstAnswerCorrect);
        }

        [Fact]
        public void ProgressIsTheLatestTwoAnswersAndTheNextNodeOpensAtItsRequirement()
        {
            StartGame();
            AdaptationManager m = Game.Adaptation;
            // For NodeBy2, one right answer gives 0. Right then wrong gives 0.5, wrong then right
            // is still 0.5, and right then right gives 1, which is where NodeBy3 opens.
            Answer(Game.Trial2x3, Game.Trial2x3.Correct);
            Assert.Equal(0f, Progress(Game.NodeBy2));
            Answer(Game.Trial2x3, Game.Trial2x3.Items[1]);
            Assert.Equal(0.5f, Progress(Game.NodeBy2));
            Answer(Game.Trial2x3, Game.Trial2x3.Correct);
            Assert.Equal(0.5f, Progress(Game.NodeBy2));
            Assert.False(m.IsOpen(Game.NodeBy3));
            Answer(Game.Trial2x3, Game.Trial2x3.Correct);
            Assert.Equal(1f, Progress(Game.NodeBy2));
            Assert.True(m.IsOpen(Game.NodeBy3));
            Assert.Equal(0f, Progress(Game.AdaptationRoot));

            Answer(Game.Trial3x4, Game.Trial3x4.Correct);
            Answer(Game.Trial3x4, Game.Trial3x4.Items[1]);
            Assert.Equal(0.75f, Progress(Game.AdaptationRoot));
            // Each node counts only the answers from trials under it: NodeBy2 has the four 2x3
            // answers, and the root has all six.
            Assert.Equal(4, m.NodeStates[Game.NodeBy2.Id].AnswerAmount);
            Assert.Equal(6, m.NodeStates[Game.AdaptationRoot.Id].AnswerAmount);

            // A node closes only when all its close conditions hold; one on a node without a state
            // and null entries leave it open.
            var unplayed = ScriptableObject.CreateInstance<AdaptationNodeProgressValueCondition>();
            unplayed.ConditionNode = ScriptableObject.CreateInstance<AdaptationNode>();
            Game.NodeBy3.CloseConditions = new BaseAdaptationNodeCondition[] { unplayed };
            Assert.True(m.IsOpen(Game.NodeBy3));
            Game.NodeBy3.CloseConditions = new BaseAdaptationNodeCondition[] { null };
            Assert.True(m.IsOpen(Game.NodeBy3));
            var done = ScriptableObject.CreateInstance<AdaptationNodeProgressValueCondition>();
            done.ConditionNode = Game.NodeBy3;
            // The open condition is already met, so closing now waits on NodeBy3's own progress
            // condition.
            Game.NodeBy3.CloseConditions = new BaseAdaptationNodeCondition[] { done, Game.NodeBy3.OpenConditions[0] };
            Assert.True(m.IsOpen(Game.NodeBy3));
            Answer(Game.Trial3x4, Game.Trial3x4.Correct);
            Answer(Game.Trial3x4, Game.Trial3x4.Correct);
            Assert.False(m.IsOpen(Game.NodeBy3));
            // With NodeBy3 closed, NodeBy2 is the only open leaf left under the root.
            Assert.Equal(new[] { Game.NodeBy2 }, m.GetOpenLeafNodes(Game.AdaptationRoot).ToArray());
        }
    }
}
