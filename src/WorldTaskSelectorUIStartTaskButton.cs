/*
 * A button labelled with a sequence's asset name that raises the start event with that sequence
 * when clicked. Nothing is raised until Init has supplied both the sequence and the event.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class WorldTaskSelectorUIStartTaskButton : MonoBehaviour
    {
        public TextMeshProUGUI Label;
        private DialogueWorldTaskSequence WorldTaskSequence;
        private GameEvent StartSequenceEvent;

        public void Init(DialogueWorldTaskSequence sequence, GameEvent startEvent)
        {
            Label.text = sequence.name;
            WorldTaskSequence = sequence;
            StartSequenceEvent = startEvent;
        }

        public void OnClick()
        {
            if (WorldTaskSequence != null && StartSequenceEvent != null)
            {
                StartSequenceEvent.Raise(WorldTaskSequence);
            }
        }
    }
}
