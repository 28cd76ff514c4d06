using System;
using WELVAZA;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using Yarn.Unity;

namespace WELVAZA
{
    /// <summary>
    /// Contains methods to start a casual dialogue.
    /// If a task sequence is available this dialogue will call it after it has ended.
    /// </summary>
    public class Dialogue : SerializedMonoBehaviour
    {
        /// <summary>
        /// Pairs a key sent by the "start_sequence" command with the sequence it should start.
        /// </summary>
        [Serializable]
        public class SequenceKey {
            public DialogueWorldTaskSequence Sequence;
            public string Key = "";
        }


        public GameObject TaskIndicator;

        private AdaptationManager _adaptationManager;
        
        //Game event that starts a dialogue.
        public GameEvent StartDialogueEvent;
    
        //Game event that starts a (most likely whole) dialogue for a world task sequence.
        public GameEvent StartDialogueWorldTaskSequenceEvent;
    
        //Dialogue that will be run when speaking to the character in casual conversation.
        public string DialogueNode
        {
            get
            {
                // With TaskDialogue on, the casual node depends on whether the adaptation system
                // offers a sequence right now.
                if (TaskDialogue)
                {
                    return DialogueWorldTaskSequenceAvailable ? DialogueName : NoTaskDialogueName;
                }

                return DialogueName;
            }
        }

        /// <summary>
        /// Always false while the adaptation manager is missing.
        /// </summary>
        public bool DialogueWorldTaskSequenceAvailable => _adaptationManager?.GetContent(WorldTaskAdaptationRootNode) != null;

        public SequenceKey[] Sequences;
        public DialogueWorldTaskSequence Sequence;

        public bool UseAdaptation;
        public AdaptationNode WorldTaskAdaptationRootNode;

        public bool TaskDialogue = true;
        public string NoTaskDialogueName = "";
        public string DialogueName = "";

        private void Start()
        {
            _adaptationManager = Utils.GetAdaptationManager();

            StartCoroutine(DelayedStart());
        }

        /// <summary>
        /// Waiting two frames gives other Start methods time to set up adaptation content before
        /// the indicator reads it.
        /// </summary>
        private IEnumerator DelayedStart()
        {
            yield return null;
            yield return null;
            TaskIndicator?.SetActive(DialogueWorldTaskSequenceAvailable);
        }
    
        public void StartDialogue()
        {
            string node = DialogueNode;

            if (StartDialogueEvent != null)
            {
                //Let the dialogue system run the dialogue with the given name.
                StartDialogueEvent.Raise(node);
            }
        }

        // Called by Yarn Spinner through the "start_sequence" command.
        [YarnCommand("start_sequence")]
        public void StartWorldTask(string taskName)
        {
            StartCoroutine(StartTaskDelayed(taskName));
        }

        /// <summary>
        /// With adaptation in use the name argument is ignored and the sequence comes from the
        /// adaptation tree; without it the first Sequences entry with a matching key is used.
        /// </summary>
        public IEnumerator StartTaskDelayed(String name)
        {
            if (UseAdaptation && WorldTaskAdaptationRootNode != null)
            {
                if (DialogueWorldTaskSequenceAvailable)
                {
                    // GetContentAndUpdate moves the adaptation state on, so each call may yield
                    // different content.
                    AdaptationNodeContent content = _adaptationManager?.GetContentAndUpdate(WorldTaskAdaptationRootNode);

                    if (content != null && content.WorldTaskSequence != null)
                    {
                        //Wait 1 frame so that dialogue is fully closed, as the keyed path below does.
                        yield return null;
                        StartDialogueWorldTaskSequenceEvent.Raise(content.WorldTaskSequence);
                    }
                }
            }
            else
            {
                 DialogueWorldTaskSequence sequence = null;
                 // No matching key leaves sequence null and nothing is raised.
                 foreach (SequenceKey seq in Sequences)
                 {
                     if (seq.Key == name)
                     {
                         sequence = seq.Sequence;
                         break;
                     }
                 }
        
                //Wait 1 frame so that dialogue is fully closed and then start the tutorial.
                yield return null;
        
                if (StartDialogueWorldTaskSequenceEvent != null && sequence != null) {
                    

                    StartDialogueWorldTaskSequenceEvent.Raise(sequence);
                }
            }

        }

        public void OnAdaptationUpdated()
        {
            TaskIndicator?.SetActive(DialogueWorldTaskSequenceAvailable);
        }
    }
}
