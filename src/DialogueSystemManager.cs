/*
 * Runs Yarn dialogues one at a time from a queue of node names and reports their start and end
 * through GameEvents. Both character dialogues and plain node names are queued. A name is taken
 * off the queue only when no dialogue is running and no ending is pending. On completion the
 * content prefab and click blocker are cleared, and the ended character dialogue is reported with
 * the $next_dialogue tag. After a short delay the next queued name starts; with the queue empty,
 * quest variables are reset and DialogueEndedEvent is raised.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Yarn.Unity;

namespace WELVAZA {
    public class DialogueSystemManager: MonoBehaviour {
        [Header("Dialogue Content")]
        private GameObject _currentContent;
        /// <summary>
        /// Filled by InitContentPrefabs and picked by index through the line_content command.
        /// </summary>
        private List<GameObject>
            _dialogueContentPrefabs = new List<GameObject>(); //Optional content prefabs shown with dialogue.

        [Header("Dialogue Panel")]
        public Canvas DialogueCanvas;

        public GameEvent DialogueStartedEvent;
        public GameEvent DialogueEndedEvent;
        public GameEvent CharacterDialogueEndedEvent;

        private
            Queue<string>
            _dialogueQueue =
                new Queue<string>(); //Dialogue names to start after one has finished

        /// <summary>
        /// The character dialogue being played. It is reported to CharacterDialogueEndedEvent on
        /// each completion and kept until the end event is raised with an empty queue.
        /// </summary>
        private CharacterDialogue _currentCharacterDialogue;

        public GameObject ClickBlocker;

        private DialogueRunner _dialogueRunner;

        /// <summary>
        /// Looks the component up once and caches it; logs an error and returns null when the
        /// GameObject has none.
        /// </summary>
        public DialogueRunner DialogueRunner {
            get {
                if (_dialogueRunner == null) {
                    _dialogueRunner = GetComponent<DialogueRunner>();
                    if (_dialogueRunner == null) {
                        Debug.LogError(
                            "No DialogueRunner component on DialogueSystemManager! Aborting.");
                        return null;
                    }
                }

                return _dialogueRunner;
            }
        }

        /// <summary>
        /// Percentages and counts are stored as floats, and the trial count is 0 when the
        /// performance has no task.
        /// </summary>
        public void SetTaskPerformanceVariables(
            WorldTaskPerformance taskPerformance) {
            if (taskPerformance != null) {
                DialogueRunner.VariableStorage.SetValue(
                    "$task_correct_percentage",
                    taskPerformance.CorrectPercentage);
                DialogueRunner.VariableStorage.SetValue(
                    "$task_answer_amount",
                    (float)taskPerformance.AnswersAmount);
                DialogueRunner.VariableStorage.SetValue(
                    "$task_correct_amount",
                    (float)taskPerformance.CorrectAmount);
                DialogueRunner.VariableStorage.SetValue(
                    "$task_trial_amount",
                    taskPerformance.Task != null
                        ? taskPerformance.Task.Trials.Length
                        : 0);
            }
        }

        public void ResetQuestVariables() {
            DialogueRunner.VariableStorage.SetValue("$quest_id", null);
            DialogueRunner.VariableStorage.SetValue("$has_quest_items", false);
            DialogueRunner.VariableStorage.SetValue("$agree_to_quest", false);
        }

        public void SetQuestVariables(Quest quest, bool hasQuestItems) {
            if (quest != null) {
                DialogueRunner.VariableStorage.SetValue("$quest_id", quest.Id);
                DialogueRunner.VariableStorage.SetValue("$has_quest_items",
                    hasQuestItems);
                DialogueRunner.VariableStorage.SetValue(
                    "$agree_to_quest", false);
            }
        }

        /// <summary>
        /// $next_dialogue is cleared first so a tag left by an earlier dialogue is not read when
        /// this one completes.
        /// </summary>
        public void OnStartCharacterDialogueNode(
            CharacterDialogue dialogue) {
            DialogueRunner.VariableStorage.SetValue("$next_dialogue", "");

            if (dialogue != null) {
                if (ClickBlocker != null) {
                    ClickBlocker.SetActive(true);
                    // Moved to the first sibling position, so it is drawn behind the other
                    // children of its parent.
                    ClickBlocker.transform.SetAsFirstSibling();
                }

                _currentCharacterDialogue = dialogue;
                // A quest dialogue plays its quest's Dialogue node instead of its own
                // DialogueNode.
                _dialogueQueue.Enqueue(dialogue.Quest != null
                    ? dialogue.Quest.Dialogue
                    : dialogue.DialogueNode);

                RunStartDialogue();
            }
        }

        public void RunStartDialogue() {
            // Needs a non-empty queue. While a dialogue runs or an ending is pending, the name
            // stays queued and DelayedEndDialogue starts it later.
            if (DialogueRunner.IsDialogueRunning | _waitingEnding) { return; }

            // Raised before the name is checked, so an empty name still produces a start event
            // before its completion.
            DialogueStartedEvent?.Raise();

            var dialogueName = _dialogueQueue.Dequeue();
            // An empty name is taken off the queue and nothing starts, so the dialogue is ended at
            // once.
            if (string.IsNullOrEmpty(dialogueName)) {
                OnDialogueComplete();
                return;
            }

            DialogueRunner.StartDialogue(dialogueName);
        }

        /// <summary>
        /// A null name is ignored. Unlike character dialogues, this path does not clear
        /// $next_dialogue.
        /// </summary>
        public void OnStartDialogue(string dialogueName) {
            if (dialogueName != null) {
                if (ClickBlocker != null) {
                    ClickBlocker.SetActive(true);
                    ClickBlocker.transform.SetAsFirstSibling();
                }

                _dialogueQueue.Enqueue(dialogueName);
                RunStartDialogue();
            }
        }

        public void InitContentPrefabs(GameObject[] prefabs) {
            _dialogueContentPrefabs.Clear();

            if (prefabs != null) {
                _dialogueContentPrefabs.AddRange(prefabs);
            }
        }

        /// <summary>
        /// Yarn command. Called without an argument it uses -1, which only clears the shown
        /// content. Example: with two prefabs, index 1 shows the second one and index 2 only
        /// clears.
        /// </summary>
        [YarnCommand("line_content")]
        public void InstantiateContentPrefab(int index = -1) {
            //Clear current content prefab.
            if (_currentContent != null) {
                Destroy(_currentContent);
                _currentContent = null;
            }

            //Break if no content should be shown.
            if (index < 0 || index >= _dialogueContentPrefabs.Count) {
                return;
            }

            //Instantiate new content prefab.
            _currentContent = Instantiate(_dialogueContentPrefabs[index],
                DialogueCanvas.transform);
        }

        //Destroys the dialogue gameobject when ended.
        public void OnDialogueComplete() {
            if (_currentContent != null) {
                Destroy(_currentContent);
                _currentContent = null;
            }

            if (ClickBlocker != null) { ClickBlocker.SetActive(false); }

            // Set before the end events are raised, so a dialogue requested by their handlers
            // stays queued until DelayedEndDialogue clears the flag.
            _waitingEnding = true;

            if (_currentCharacterDialogue != null
                && CharacterDialogueEndedEvent != null) {
                var nextTag = "";
                // The tag the script left in $next_dialogue is passed on together with the ended
                // character dialogue.
                DialogueRunner.VariableStorage.TryGetValue(
                    "$next_dialogue",
                    out nextTag);
                CharacterDialogueEndedEvent.Raise(_currentCharacterDialogue,
                    nextTag);
            }

            StartCoroutine(DelayedEndDialogue());
        }

        private bool _waitingEnding;

        public IEnumerator DelayedEndDialogue() {
            //Small timer to avoid getting response dialogue events
            yield return new WaitForSeconds(0.1f);

            _waitingEnding = false;


            // Queued names come first. Quest variables are reset and the end event raised only
            // when nothing is queued and the runner is idle.
            if (_dialogueQueue.Count > 0) { RunStartDialogue(); }
            else if (DialogueEndedEvent != null
                     && !DialogueRunner.IsDialogueRunning) {
                ResetQuestVariables();
                DialogueEndedEvent.Raise();
                _currentCharacterDialogue = null;
            }
        }
    }
}
