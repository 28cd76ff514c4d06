/*
 * Holds what a node offers: either a plain Task served through a TrialService or a
 * DialogueWorldTaskSequence, plus the settings that drive forced sequences. AdaptationManager uses
 * ContainsTrial to map an answered trial back to its node.
 */
using System;
using UnityEngine;

namespace WELVAZA
{
    [Serializable]
    public class AdaptationNodeContent
    {
        /// <summary>
        /// A force setting given to the sequence and dialogue forcer.
        /// </summary>
        [Serializable]
        public class DialogueWorldTaskSequenceForceSetting
        {
            public bool OptionalDialogue = false;
            public AdaptationNode RequirementNode;
            public float BaseProbalityIfRequirementNodeOpen = 0.2f;
            public float ProgressValueNeededToDisableForce = 0.7f;
            public float ProgressValueProbabilityMultiplier = 1f;
        }

        public DialogueWorldTaskSequence WorldTaskSequence;
        public Task Task;
        public TrialService TrialService;

        public DialogueWorldTaskSequenceForceSetting[] ForceSettings;

        /// <summary>
        /// TrialService is initialized with this Task on every call, and its Trial is returned.
        /// </summary>
        public Trial GetTrial()
        {
            TrialService.Init(Task);
            return TrialService.Trial;
        }

        /// <summary>
        /// Searches the Task's trials when there is no sequence, otherwise each world task of the
        /// sequence when there is no Task. IsOrContainsTrial lets a trial match through a trial
        /// that contains it. Null units, world tasks and trial arrays are skipped, and null trials
        /// are logged.
        /// </summary>
        public bool ContainsTrial(Trial trial)
        {
            if (WorldTaskSequence == null)
            {
                if (Task == null || Task.Trials == null) return false;
                foreach (Trial item in Task.Trials)
                {
                    if (item.IsOrContainsTrial(trial))
                    {
                        return true;
                    }
                }
            }

            if (Task == null)
            {
                foreach (var unit in WorldTaskSequence.Sequence)
                {
                    if (unit?.WorldTask == null) continue;
                    if (unit.WorldTask.Trials == null) continue;

                    foreach (Trial item in unit.WorldTask.Trials)
                    {
                        if (item == null)
                        {
                            Debug.LogError("Null trial in " + unit.WorldTask.name);
                            continue;
                        }
                        if (item.IsOrContainsTrial(trial))
                        {
                            return true;
                        }
                    }

                }
            }


            return false;
        }
    }
}
