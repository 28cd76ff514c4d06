/*
 * Listens for the game events named in the comment database and, when one fires, starts a comment
 * dialogue picked at random from the entries whose conditions pass. OnEnable registers one
 * listener per distinct event, and OnDisable unregisters the same listeners through the shared
 * _listeners list. The handler forwards its four optional parameters to each condition. The chosen
 * entry's node name is raised through StartCommentDialogueEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using Yarn.Unity;

namespace WELVAZA
{
    public class CommentSystemManager : MonoBehaviour
    {
        public DialogueRunner CommentDialogueRunner;
        public GameEvent StartCommentDialogueEvent;

        public CommentDatabase CommentDatabase;

        private List<DynamicGameEventListener> _listeners;

        /// <summary>
        /// The list is rebuilt on each enable. An entry whose event already has a listener is
        /// skipped, so an event shared by several entries gets one listener and OnGameEvent runs
        /// once per raise.
        /// </summary>
        private void OnEnable()
        {
            _listeners = new List<DynamicGameEventListener>();
            
            foreach (var comment in CommentDatabase.Comments)
            {
                var registered = false;
                foreach (var listener in _listeners)
                {
                    if (listener.Event == comment.Event)
                    {
                        registered = true;
                        break;
                    }
                }

                if (registered) continue;

                var dynamicGameEventListener = 
                    new DynamicGameEventListener(comment.Event, 
                        OnGameEvent
                    );
                    
                _listeners.Add(dynamicGameEventListener);
                comment.Event.RegisterListener(dynamicGameEventListener); 
            }
        }

        private void OnDisable()
        {
            foreach (var listener in _listeners)
            {
                listener.Event.UnregisterListener(listener);
                // Each listener is unregistered before OnDestroy is called on it. The list itself
                // is not cleared here; OnEnable replaces it.
                listener.OnDestroy();
            }
        }
        
        public void OnGameEvent(GameEvent gameEvent, object parameter1 = null, object parameter2 = null, object parameter3 = null, object parameter4 = null)
        {
            // A comment never interrupts a dialogue already running on the comment runner; the
            // event is dropped.
            if (CommentDialogueRunner.IsDialogueRunning) return;
                        
            List<CommentDatabase.CommentDatabaseObject> potentialComments = new List<CommentDatabase.CommentDatabaseObject>();
            
            // Walks every entry regardless of the event it is tied to.
            foreach (var comment in CommentDatabase.Comments)
            {
                // Entries without a condition are candidates for any event.
                if (comment.Condition == null)
                {
                    potentialComments.Add(comment);
                }
                else
                {
                    if (comment.Condition.ConditionSatisfied(parameter1, parameter2, parameter3, parameter4))
                    {
                        potentialComments.Add(comment);
                    }
                }
            }

            if (potentialComments.Count == 0) return;

            // Unity's integer Random.Range excludes the upper bound, so with 3 candidates the
            // index is 0, 1 or 2.
            var chosenComment = potentialComments[Random.Range(0, potentialComments.Count)];
                
            StartCommentDialogueEvent.Raise(chosenComment.Comment.CommentNode);
        }
    }
}
