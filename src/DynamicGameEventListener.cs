using System;

namespace WELVAZA
{
    /// <summary>
    /// Call back an event dynamically type. This event has an argument named Event to be able to remove or add a listener to event.
    /// </summary>
    [Serializable]
    public class DynamicGameEventListener
    {
        //defined from OnEnable
        public GameEvent Event;
        //defined from OnEnable
        //callback reference
        public Action<GameEvent, object, object, object, object> Response;

        public DynamicGameEventListener(GameEvent gameEvent, Action<GameEvent, object, object, object, object> response) {
            Event = gameEvent;
            Response = response;
        }

        /// <summary>
        /// Callback function null reference from Event object and Response method.
        /// </summary>
        public void OnDestroy()
        {
            Event = null;
            Response = null;
        }
    }
}
