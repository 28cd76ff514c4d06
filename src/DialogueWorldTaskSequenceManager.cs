/*
 * Runs a dialogue and world task sequence one unit at a time. OnStartDialogueWorldTaskSequence
 * stores the sequence, hides the HUD and starts SequenceProgressRoutine, which covers the screen
 * with the transition, swaps the background and hands the next unit to the dialogue or world task
 * manager. When that unit finishes, OnDialogueEnded or OnWorldTaskEnd runs the routine again, so
 * each unit's completion drives the next step until the index passes the end. A forced sequence
 * first raises a start dialogue and is held in a queue until the Yarn command
 * start_forced_sequence fires it through an event.
 */
namespace WELVAZA
{
    using System.Collections;
    using UnityEngine;
    using Sirenix.Utilities;
    using Yarn.Unity;

    public class DialogueWorldTaskSequenceManager : MonoBehaviour
    {
        public BaseScreenTransition Transition;
        public WorldTaskSystemManager WorldTaskManager;
        public DialogueSystemManager DialogueManager;

        public GameObject BackgroundRoot;
        GameObject _currentBackground;

        public GameEvent DialogueWorldTaskSequenceStartEvent;
        public GameEvent DialogueWorldTaskSequenceEndEvent;

        public GameObject HUD;

        DialogueWorldTaskSequence _currentSequence;
        int _currentSequenceIndex;
        bool _sequenceActive;

        WorldTaskPerformance _latestTaskPerformance;

        DialogueWorldTaskSequence _quedForcedSequence;
        public GameEvent StartDialogueEvent;
        public string ForcedSequenceStartDialogue = "";
        public string OptionalForcedSequenceStartDialogue = "";
        public GameEvent StartDialogueWorldTaskSequenceEvent;
        public GameEvent HidePhoneEvent;

        /// <summary>
        /// Asks every sequence giver in the scene to refresh its sequence once, when this manager
        /// starts.
        /// </summary>
        void Start()
        {
            DialogueWorldTaskSequenceGiver[] sequenceGiver = FindObjectsOfType<DialogueWorldTaskSequenceGiver>();

            foreach (DialogueWorldTaskSequenceGiver taskSequenceGiver in sequenceGiver)
            {
                taskSequenceGiver.UpdateSequence();
            }
        }

        public void OnStartDialogueWorldTaskSequence(DialogueWorldTaskSequence sequence)
        {
            _currentSequence = sequence;
            // Starts at -1 because SequenceProgressRoutine increments before it reads, so the
            // first call plays unit 0.
            _currentSequenceIndex = -1;

            if (HUD == null)
            {
                HUD = Utils.GetHUD();
            }
            if (HUD != null)
            {
                HUD.SetActive(false);
            }
            else
            {
                Debug.LogError("HUD object is not set in DialogueWorldTaskManager! This will keep HUD open during the sequence.");
            }

            if (DialogueWorldTaskSequenceStartEvent != null)
            {
                DialogueWorldTaskSequenceStartEvent.Raise();
            }

            StartCoroutine(SequenceProgressRoutine());
        }

        public IEnumerator SequenceProgressRoutine()
        {
            // For a newly started sequence, OnDialogueEnded and OnWorldTaskEnd keep ignoring calls
            // until the flag is set after this one-frame wait.
            yield return null;
            _sequenceActive = true;

            if (Transition != null)
            {
                // The old background is destroyed and the new one created between the fill and the
                // clear of the transition, so the swap happens while the screen is covered.
                yield return StartCoroutine(Transition.FillTransitionRoutine());
            }

            if (_currentBackground != null)
            {
                Destroy(_currentBackground);
                _currentBackground = null;
            }

            _currentSequenceIndex++;

            // Example: with a two-unit Sequence, the third call raises the index to 2, which is
            // not less than Length 2, so the sequence ends.
            if (_currentSequenceIndex >= _currentSequence.Sequence.Length)
            {
                // This clears _sequenceActive before the transition clears and OnDialogueComplete
                // runs, so a completion callback arriving after this point does not restart the
                // routine.
                EndDialogueWorldTaskSequence();

                if (Transition != null)
                {
                    yield return StartCoroutine(Transition.ClearTransitionRoutine());
                }

                if (HUD != null)
                {
                    HUD.SetActive(true);
                }

                DialogueManager.OnDialogueComplete();
                yield break;
            }

            DialogueWorldTaskSequenceUnit unit = _currentSequence.Sequence[_currentSequenceIndex];

            if (unit.Background != null)
            {
                // Kept in _currentBackground so the next step can destroy it.
                _currentBackground = Instantiate(unit.Background, BackgroundRoot.transform);
            }

            if (Transition != null)
            {
                yield return StartCoroutine(Transition.ClearTransitionRoutine());

            }

            if (unit.Type == DialogueWorldTaskSequenceUnit.SequenceType.Dialogue)
            {
                DialogueManager.InitContentPrefabs(unit.ContentPrefabs);
                DialogueManager.OnStartDialogue(unit.Dialogue);
            }
            else if (unit.Type == DialogueWorldTaskSequenceUnit.SequenceType.WorldTask)
            {
                WorldTaskManager.StartSequenceUnitWorldTask(unit);
            }
        }

        public void OnDialogueEnded()
        {
            if (_sequenceActive)
            {
                StartCoroutine(SequenceProgressRoutine());
            }
        }

        public void OnWorldTaskEnd()
        {
            if (_sequenceActive)
            {
                // Add WorldTaskPerformance to persistent variables
                if (WorldTaskManager?.LatestTaskPerformance != null)
                {
                    // Task results go into the dialogue variables before the routine advances, so
                    // they are already set when the next unit starts.
                    DialogueManager.SetTaskPerformanceVariables(WorldTaskManager.LatestTaskPerformance);
                }

                StartCoroutine(SequenceProgressRoutine());
            }
        }

        public void EndDialogueWorldTaskSequence()
        {
            _currentSequenceIndex = -1;
            _currentSequence = null;
            _sequenceActive = false;
            // Also drops any queued forced sequence, so a start_forced_sequence command that
            // arrives later does nothing.
            _quedForcedSequence = null;

            if (DialogueWorldTaskSequenceEndEvent != null)
            {
                DialogueWorldTaskSequenceEndEvent.Raise();
            }
        }

        public void OnStartForcedDialogueWorldTaskSequence(DialogueWorldTaskSequence forcedSequence, bool optional)
        {
            // A forced sequence cannot interrupt one that is already running.
            if (_sequenceActive) return;

            if (StartDialogueEvent != null)
            {
                // Raised before the blank check below, so it fires even when no sequence ends up
                // queued.
                HidePhoneEvent?.Raise();

                string startDialogue = optional ? OptionalForcedSequenceStartDialogue : ForcedSequenceStartDialogue;
                if (startDialogue.IsNullOrWhitespace()) return;

                // Held until the start dialogue runs start_forced_sequence; a second call before
                // then replaces it.
                _quedForcedSequence = forcedSequence;

                StartDialogueEvent.Raise(startDialogue);
            }
        }

        [YarnCommand("start_forced_sequence")]
        public void StartQuedForcedSequence()
        {
            StartCoroutine(DelayedStartForced());
        }

        public IEnumerator DelayedStartForced()
        {
            // After the half-second delay the queued sequence is raised once, and the queue is
            // cleared so a repeated command fires nothing.
            yield return new WaitForSeconds(0.5f);

            if (_quedForcedSequence != null)
            {
                StartDialogueWorldTaskSequenceEvent.Raise(_quedForcedSequence);
                _quedForcedSequence = null;
            }
        }
    }
}
