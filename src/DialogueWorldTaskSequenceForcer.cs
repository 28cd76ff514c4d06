/*
 * Periodically picks a dialogue world task sequence to force from the open leaf nodes, and
 * registers itself with the AdaptationManager in Start. Each call to GetPossibleForcedSequence
 * counts one trial, and only every ForceCheckInterval-th call evaluates candidates. It builds one
 * probability record per force setting on each open leaf that has a world task sequence.
 * Candidates above 0.01 are split into mandatory and optional lists, and mandatory ones win
 * whenever any exist. A uniformly random entry is returned, with the optional flag showing which
 * list it came from. The probabilities only filter candidates and do not weight the pick.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;
using Random = UnityEngine.Random;

namespace WELVAZA
{
    public class DialogueWorldTaskSequenceForcer : MonoBehaviour
    {
        public int ForceCheckInterval = 10;
        public bool IgnoreProbabilities = true;
        
        private int _trialsSinceCheck;
        private AdaptationManager _adaptationManager;

        private void Start()
        {
            _adaptationManager = Utils.GetAdaptationManager();

            if (_adaptationManager == null)
            {
                Debug.LogError("Could not find AdaptationManager.");
            }
            
            // Registration is skipped when no manager was found.
            _adaptationManager?.RegisterSequenceForcer(this);
        }

        public AdaptationNodeContent GetPossibleForcedSequence(List<AdaptationNode> openLeafNodes, out bool optional)
        {
            // For returning if we do want to force a sequence.
            optional = false;
            
            // With an interval of 10, calls one through nine return null and the tenth evaluates.
            _trialsSinceCheck++;
            if (_trialsSinceCheck < ForceCheckInterval)
            {
                return null;
            }
            // The counter resets only after a check; null is still returned when no candidate
            // survives.
            _trialsSinceCheck = 0;

            List<ContentForceProbablity> optionals = new List<ContentForceProbablity>();
            List<ContentForceProbablity> nonOptionals = new List<ContentForceProbablity>();
            
            // Get all ContentForceProbs:  
            foreach (AdaptationNode openLeafNode in openLeafNodes)
            {
                // Check that Content is DialogueWorldTaskSequence and that it has ForceSettings
                if (openLeafNode.Content.WorldTaskSequence == null)
                {
                    // Leaves without a world task sequence cannot be forced.
                    continue;
                }
                if (openLeafNode.Content.ForceSettings != null)
                {
                    foreach (AdaptationNodeContent.DialogueWorldTaskSequenceForceSetting forceSetting in openLeafNode.Content.ForceSettings)
                    {
                        // Create the CFP.
                        ContentForceProbablity contentForceProbablity = new ContentForceProbablity(openLeafNode.Content, forceSetting);
                        
                        // Calculate Probability.
                        contentForceProbablity.SetProbability(openLeafNodes, _adaptationManager);

                        // Ignore very small probabilities.
                        if (contentForceProbablity.Probablity <= 0.01f)
                        {
                            // Settings at or below 0.01 are dropped. This includes every setting
                            // whose requirement node is closed, since its probability stays 0.
                            continue;
                        }
                        
                        // If it is optional, add it to a list of optionals.
                        if (forceSetting.OptionalDialogue)
                        {
                            optionals.Add(contentForceProbablity);
                        }
                        // Else add it to a list of normals.
                        else
                        {
                            nonOptionals.Add(contentForceProbablity);
                        }
                    }
                }
            }

            // If found none, Return null.
            if (optionals.Count == 0 && nonOptionals.Count == 0)
            {
                return null;
            }
            
            // Order by non optional or optional and set the optional return.
            List<ContentForceProbablity> selectedForceSetTypes;
            // Mandatory candidates take priority. The optional flag is true only when every
            // surviving candidate is optional.
            if (nonOptionals.Count == 0)
            {
                optional = true;
                selectedForceSetTypes = optionals;
            }
            else
            {
                optional = false;
                selectedForceSetTypes = nonOptionals;
            }
            
            // Return the selected contents.
            return selectedForceSetTypes[Random.Range(0, selectedForceSetTypes.Count)].Content;
        }
        
        /// <summary>
        /// Couples a content with one of its force settings and that setting's probability. A
        /// content with several settings yields several records.
        /// </summary>
        private class ContentForceProbablity : System.IComparable<ContentForceProbablity>
        {
            private AdaptationNodeContent _content;
            private float _probability;
            private AdaptationNodeContent.DialogueWorldTaskSequenceForceSetting _forceSetting;
        
            public AdaptationNodeContent Content
            {
                get { return _content; }
            }

            public bool OptionalDialogue
            {
                get { return _forceSetting.OptionalDialogue; }
            }

            public float Probablity
            {
                get { return _probability; }
            }

            public ContentForceProbablity(AdaptationNodeContent content, AdaptationNodeContent.DialogueWorldTaskSequenceForceSetting forceSetting)
            {
                _content = content;
                _forceSetting = forceSetting;
                _probability = 0f;
            }

            public void SetProbability(List<AdaptationNode> openLeafNodes, AdaptationManager adaptationManager)
            {
                // Set probability back to 0
                _probability = 0f;

                // Check if the RequirementNode is open.
                bool requirementOpen = adaptationManager.IsOpen(_forceSetting.RequirementNode);
                // The probability is the setting's base value when its requirement node is open
                // and 0 otherwise; openLeafNodes is not used.
                if (requirementOpen)
                {
                    _probability += _forceSetting.BaseProbalityIfRequirementNodeOpen;
                }
            }

            /// <summary>
            /// Returns 1 when this probability is greater and -1 otherwise, ties included.
            /// </summary>
            public int CompareTo(ContentForceProbablity other)
            {
                if (this._probability > other.Probablity)
                {
                    return 1;
                }
                return -1;
            }
        }
    }
}
