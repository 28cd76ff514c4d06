using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA
{
    /// <summary>
    /// What is Dynamic Events? Dynamic Events are used by the parent class (GameEventListener) to give a specific event to it. So instead of raising each prepared type manually, meaning we don't need to make new events manually beforehand (we don't need OnEventRaised, which does it for us.)
    /// When should you use Dynamic Events? If you don't have the correct event ready beforehand, because you didn't know that it exists beforehand.
    /// What parameters are supported? Without generic parameter types, common unity objects/primitive types(int, char, etc.) / enums, strings and "null" are supported.
    /// What if you want to use a generic parameter? That is not supported, i.e. T where you should define it later onwards.
    /// </summary>
    public class GameEventDynamicToObjectTest : MonoBehaviour
    {
        //GameEvent type to give the event a specific data type(event description or some hint, it doesn't control anything internally).
        public GameEvent Event;

        // Start is called before the first frame update
        void Start()
        {
            //On start use our event as a GameEvent parameters
            Event.Raise(666);
        }

        //Callback to our event.
        public void EventListen(int par)
        {
            Debug.Log(par);
        }
    }
}
