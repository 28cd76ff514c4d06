using System;
using System.Collections.Generic;
using System.Text;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA
{ 
    /// <summary>
    /// Contains references to GameEvent Tags and Variables if necessary, which are used to call methods statically from other places.
    /// </summary>
    /// <remarks>
    /// Resources:
    /// <ul>
    /// <li><a href="https://youtu.be/cmepLreYelA">YouTube Video by Three Eyed Games explaining awesome features of events</a></li>
    /// <li><a href="https://gamedevelopment.tutsplus.com/tutorials/using-events-to-unlock-modular-game-design--cms-30535">How to Use Events for Modular Game Design</a></li>
    /// </ul>
    /// </remarks>
    [CreateAssetMenu(fileName = "GameEvent", menuName = "WELVAZA/Events/GameEvent")]
    public class GameEvent : SerializedScriptableObject
    {
        //Add more listeners to the event (if necessary)
        [SerializeField]
        private List<GameEventListener> listeners = new List<GameEventListener>();
        
        //Add more listeners with dynamic events (for different event types)
        [SerializeField]
        private List<DynamicGameEventListener> dynamicListeners = new List<DynamicGameEventListener>();

        /// <summary>
        /// Types of the event's parameters in order; their asset names build the event type name.
        /// </summary>
        [SerializeField]
        public GameEventParameterType[] Parameters;

        //Awake gets called when unity application starts, so we init the listeners list.
        private void Awake()
        {
            // Clears any serialized listeners so registrations never survive from an earlier run.
            listeners = new List<GameEventListener>();
            dynamicListeners = new List<DynamicGameEventListener>();
        }
        
        /// <summary>
        /// Invokes the event.
        /// </summary>
        /// <param name="parameter1">Optional parameter for callbacks supplied to the event.</param>
        /// <param name="parameter2">Optional parameter for callbacks supplied to the event.</param>
        /// <param name="parameter3">Optional parameter for callbacks supplied to the event.</param>
        /// <param name="parameter4">Optional parameter for callbacks supplied to the event.</param>
        public void Raise(
            object parameter1 = null,
            object parameter2 = null,
            object parameter3 = null,
            object parameter4 = null
        )
        {
            // Iterate in reverse order, in case events are unregistered.
            for (int i = listeners.Count - 1; i >= 0; i--)
            {
                GameEventListener listener = listeners[i];

                listener.OnEventRaised(
                    parameter1,
                    parameter2,
                    parameter3,
                    parameter4
                );
            }

            for (int i = dynamicListeners.Count - 1; i >= 0; i--)
            {
                dynamicListeners[i].Response?.Invoke(this, parameter1, parameter2, parameter3, parameter4);
            }
        }

        /// <summary>
        /// Joins the parameter asset names and appends "Event": parameter assets named "String" and
        /// "Int" give "StringIntEvent", and no parameters give "Event".
        /// </summary>
        public String GetGameEventTypeName()
        {
            StringBuilder stringBuilder = new StringBuilder();

            if (Parameters == null)
            {
                return "Event";
            }

            for (var i = 0; i < Parameters.Length; i++)
            {
                stringBuilder.Append(Parameters[i].name);
            }

            return $"{stringBuilder}Event";
        }

        public void RegisterListener(GameEventListener listener) {
            // A duplicate registration is ignored, so a listener is called once per Raise.
            if (!listeners.Contains(listener)) {
                listeners.Add(listener);
            }
        }
        
        public void UnregisterListener(GameEventListener listener) {
            if (listeners.Contains(listener)) {
                listeners.Remove(listener);
            }
        }

        /// <summary>
        /// Counts only plain listeners, not dynamic ones.
        /// </summary>
        public bool HasListeners()
        {
            return listeners.Count > 0;
        }

        //The dynamic listeners have the parameter listener where it handles the right parameters generically.
        public void RegisterListener(DynamicGameEventListener listener) {
            if (!dynamicListeners.Contains(listener)) {
                dynamicListeners.Add(listener);
            }
        }

        public void UnregisterListener(DynamicGameEventListener listener) {
            if (dynamicListeners.Contains(listener)) {
                dynamicListeners.Remove(listener);
            }
        }
    }
}
