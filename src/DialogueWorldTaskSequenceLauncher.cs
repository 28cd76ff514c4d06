/*
 * Raises StartDialogueWorldTaskSequenceEvent with the assigned sequence one frame after
 * StartTaskDelayed is run as a coroutine, and does nothing if either is unassigned; Start is
 * empty, so nothing starts on its own.
 */
using WELVAZA;
using System.Collections;
using UnityEngine;

namespace WELVAZA
{
    public class DialogueWorldTaskSequenceLauncher : MonoBehaviour
    {
        public GameEvent StartDialogueWorldTaskSequenceEvent;
        public DialogueWorldTaskSequence Sequence;

        void Start()
        {

        }

        public IEnumerator StartTaskDelayed()
        {
            yield return null;
            if (StartDialogueWorldTaskSequenceEvent != null && Sequence != null)
            {
                StartDialogueWorldTaskSequenceEvent.Raise(Sequence);
            }
        }
    }
}
