/*
 * Starts and finishes world tasks for sequence units. It instantiates the task prefab and a robot
 * UI under the current input root, displays the UI, and then initialises the task's
 * BaseWorldTaskManager with that UI as its input root. When the task ends it hides and destroys
 * both objects and shows the performance window. Once that window is hidden, it raises reward
 * events, signals the end of the unit and raises WorldTaskPerformanceWindowHiddenEvent. It also
 * runs blocking comments as Yarn dialogues, first filling dialogue variables from the current
 * trial performance.
 */
using System.Collections;
using System.Collections.Generic;
using WELVAZA;
using UnityEngine;
using Yarn.Unity;

namespace WELVAZA
{
    public class WorldTaskSystemManager : MonoBehaviour
    {
        public GameEvent WorldTaskPerformanceWindowHiddenEvent;
        public GameEvent WorldTaskSequenceUnitEnded;
        /// <summary>
        /// Set when a unit starts and cleared once WorldTaskSequenceUnitEnded is raised, so that
        /// event fires at most once per started unit.
        /// </summary>
        private bool _currentTaskPartOfSequence = false;
        public WorldTaskPerformanceWindow PerformanceWindow;
        public GameObject RobotWorldTaskUIPrefab;
        public GameObject DefaultContentRoot;
        public GameObject DefaultInputRoot;

        private DialogueWorldTaskSequenceUnit _currentWorldTaskUnit;
        private GameObject _currentWorldTaskObject;
        /// <summary>
        /// The current roots stay null until OnDialogueWorldTaskSequenceStart or
        /// OnDialogueWorldTaskSequenceEnd assigns them; InitRobotUIAndStartTask places the robot UI
        /// under the input root.
        /// </summary>
        private GameObject _currentInputRoot;
        private GameObject _currentContentRoot;
        private GameObject _currentRobotUI;

        public WorldTaskPerformance LatestTaskPerformance;

        public GameObject BlockingCommentRoot;

        public GameEvent BlockingCommentEndedEvent;
        public GameEvent DialogueWorldTaskSequenceRewardGainedEvent;

        /// <summary>
        /// Set input/content roots. If inputroot is set to null then its set to default inputroot. if contentroot is set to null - sets it to default contentroot.
        /// </summary>
        /// <param name="inputRoot">Input root in each worldtask prefab</param>
        /// <param name="contentRoot">Content root in each worldtask prefab</param>
        public void OnDialogueWorldTaskSequenceStart(GameObject inputRoot, GameObject contentRoot)
        {
            _currentInputRoot = inputRoot == null ? DefaultInputRoot : inputRoot;
            _currentContentRoot = contentRoot == null ? DefaultContentRoot : contentRoot;
        }

        public void OnDialogueWorldTaskSequenceEnd()
        {
            _currentInputRoot = DefaultInputRoot;
            _currentContentRoot = DefaultContentRoot;
        }

        public void StartSequenceUnitWorldTask(DialogueWorldTaskSequenceUnit worldTaskUnit)
        {
            _currentWorldTaskUnit = worldTaskUnit;
            _currentTaskPartOfSequence = true;
            // The task type must be a WorldTaskType; otherwise this returns before anything is
            // instantiated or started.
            WorldTaskType taskType = _currentWorldTaskUnit.WorldTask.TaskType as WorldTaskType;

            if (taskType == null)
            {
                Debug.LogError("No WorldTaskType on task! Aborting.");
                return;
            }

            // The task object exists immediately, but its manager is initialised only after the
            // robot UI display coroutine, 0.25 s, has finished.
            _currentWorldTaskObject = Instantiate(taskType.TaskPrefab);

            StartCoroutine(InitRobotUIAndStartTask(taskType));
        }

        private System.Collections.IEnumerator InitRobotUIAndStartTask(WorldTaskType taskType)
        {
            if (PerformanceWindow != null)
            {
                PerformanceWindow.gameObject.SetActive(false);
            }

            _currentRobotUI = Instantiate(RobotWorldTaskUIPrefab, _currentInputRoot.transform);
            if (_currentRobotUI == null)
            {
                Debug.LogError("No RobotUI instantiated! Aborting.");
                yield break;
            }

            RobotWorldTaskUI robotUI = _currentRobotUI.GetComponent<RobotWorldTaskUI>();
            robotUI.Init(taskType.RobotUISettings);
            yield return StartCoroutine(robotUI.Display(.25f));

            // The robot UI instance becomes the manager's input root, so each trial's input is
            // created inside it.
            _currentWorldTaskObject.GetComponent<BaseWorldTaskManager>().Init(_currentWorldTaskUnit.WorldTask, taskType.TrialService, _currentRobotUI, _currentContentRoot);

            // Moving these to the end of their parent's children draws them on top in the UI. The
            // blocking comment root goes last, so it covers the robot UI.
            _currentRobotUI.transform.SetAsLastSibling();
            BlockingCommentRoot.transform.SetAsLastSibling();
        }

        public void OnWorldTaskEnded(WorldTaskPerformance taskPerformance)
        {
            // Stored for the reward check in OnWorldTaskPerformanceHidden, which runs later.
            LatestTaskPerformance = taskPerformance;

            StartCoroutine(WorldTaskHideRoutine(taskPerformance));
        }

        public IEnumerator WorldTaskHideRoutine(WorldTaskPerformance taskPerformance)
        {
            RobotWorldTaskUI robotUI = _currentRobotUI.GetComponent<RobotWorldTaskUI>();
            // The UI hide transition finishes before the task object and UI are destroyed.
            yield return StartCoroutine(robotUI.Hide(.25f));

            Destroy(_currentWorldTaskObject);
            _currentWorldTaskObject = null;

            Destroy(_currentRobotUI);
            _currentRobotUI = null;

            // Without a performance window, the hidden step runs at once, so rewards and the unit
            // end still happen.
            if (PerformanceWindow != null)
            {
                PerformanceWindow.gameObject.SetActive(true);
                PerformanceWindow.Init(taskPerformance, _currentWorldTaskUnit);
            }
            else
            {
                OnWorldTaskPerformanceHidden();
            }
        }

        /// <summary>
        /// Event so that should be come after WorldTaskPerformanceWindow
        /// </summary>
        public void OnWorldTaskPerformanceHidden()
        {
            if (DialogueWorldTaskSequenceRewardGainedEvent != null)
            {
                if (_currentWorldTaskUnit?.Rewards != null)
                {
                    foreach(var reward in _currentWorldTaskUnit.Rewards)
                    {
                        // Every reward whose threshold is at or below the correct fraction is
                        // raised: with thresholds 0.5 and 0.8 and a result of 0.75, only the
                        // first.
                        if (reward.RewardThreshold <= LatestTaskPerformance.CorrectPercentage)
                        {
                            DialogueWorldTaskSequenceRewardGainedEvent.Raise(reward);
                        }
                    }
                }
            }

            if (PerformanceWindow != null)
            {
                PerformanceWindow.gameObject.SetActive(false);
            }

            if (_currentTaskPartOfSequence)
            {
                WorldTaskSequenceUnitEnded.Raise();
                _currentTaskPartOfSequence = false;
            }

            if (WorldTaskPerformanceWindowHiddenEvent != null)
            {
                WorldTaskPerformanceWindowHiddenEvent.Raise();
            }
        } 

        public void StartBlockingComment(string dialogueName)
        {
            DialogueRunner diagRunner = GetComponent<DialogueRunner>();
            if (diagRunner != null)
            {
                // A missing node still raises BlockingCommentEndedEvent, so listeners waiting for
                // the comment to end are not left waiting.
                if (!diagRunner.Dialogue.NodeExists(dialogueName))
                {
                    Debug.LogError($"Blocking comment {dialogueName} does not exist! Skipping.");
                    BlockingCommentEndedEvent?.Raise();
                    return;
                }
                BlockingCommentRoot?.SetActive(true);
                
                // The current trial performance comes from the running task manager and supplies
                // every variable set below.
                TrialPerformance trialPerformance = _currentWorldTaskObject?.GetComponent<BaseWorldTaskManager>()?.CurrentTrialPerformance;
                diagRunner.VariableStorage.SetValue("$trial", trialPerformance.Trial.Content);
                diagRunner.VariableStorage.SetValue("$correct_answer", trialPerformance.Trial.Correct.Content);
                // The numeric variants use int.TryParse, so text that is not a number is stored as
                // 0.
                int.TryParse(trialPerformance.Trial.Correct.Content, out int a);
                diagRunner.VariableStorage.SetValue("$correct_answer_num", a);

                diagRunner.VariableStorage.SetValue("$answer", trialPerformance.LatestAnswer.InputString);
                int.TryParse(trialPerformance.LatestAnswer.InputString, out int num);
                diagRunner.VariableStorage.SetValue("$answer_num", num);

                diagRunner.VariableStorage.SetValue("$is_correct", trialPerformance.FirstAnswerCorrect);

                // Slots 0 to 4 are always written; absent items get "" and 0, so values left from
                // an earlier comment are overwritten.
                for (int i = 0; i < 5; i++)
                {
                    if (trialPerformance.Trial.Items != null && trialPerformance.Trial.Items.Length > i && trialPerformance.Trial.Items[i] != null)
                    {
                        diagRunner.VariableStorage.SetValue("$trial_item_" + i, trialPerformance.Trial.Items[i].Content);
                        int.TryParse(trialPerformance.Trial.Items[i].Content, out int n);
                        diagRunner.VariableStorage.SetValue("$trial_item_num_" + i, n);
                    }
                    else
                    {
                        diagRunner.VariableStorage.SetValue("$trial_item_num_" + i, 0);
                        diagRunner.VariableStorage.SetValue("$trial_item_" + i, "");
                    }

                    if (trialPerformance.Trial.Correct.Items != null && trialPerformance.Trial.Correct.Items.Length > i && trialPerformance.Trial.Correct.Items[i] != null)
                    {
                        diagRunner.VariableStorage.SetValue("$correct_item_" + i, trialPerformance.Trial.Correct.Items[i].Content);
                        int.TryParse(trialPerformance.Trial.Correct.Items[i].Content, out int n);
                        diagRunner.VariableStorage.SetValue("$correct_item_num_" + i, n);
                    }
                    else
                    {
                        diagRunner.VariableStorage.SetValue("$correct_item_num_" + i, 0);
                        diagRunner.VariableStorage.SetValue("$correct_item_" + i, "");
                    }

                    

                    // The null-conditional chain yields null when any link of the latest answer is
                    // missing, which sends that slot to the empty branch.
                    TrialAnswerInput.TrialAnswerInputTrialItem[] answerItems = trialPerformance.LatestAnswer?.LatestInput?.AnswerItem?.Items;
                    if (answerItems != null && answerItems.Length > i && answerItems[i] != null)
                    {
                        diagRunner.VariableStorage.SetValue("$answer_item_" + i, answerItems[i].Content);
                        int.TryParse(answerItems[i].Content, out int n);
                        diagRunner.VariableStorage.SetValue("$answer_item_num_" + i, n);
                    }
                    else
                    {
                        diagRunner.VariableStorage.SetValue("$answer_item_num_" + i, 0);
                        diagRunner.VariableStorage.SetValue("$answer_item_" + i, "");
                    }
                }

                diagRunner.StartDialogue(dialogueName);
            }
        }

        /// <summary>
        /// Hides the comment root and raises BlockingCommentEndedEvent, the same signal sent when a
        /// comment's node does not exist.
        /// </summary>
        public void EndBlockingComment()
        {
            BlockingCommentRoot?.SetActive(false);

            BlockingCommentEndedEvent?.Raise();
        }
    }
}
