using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA
{
    /// <summary>
    /// Raise a game event from the editor inspector. 
    /// </summary>
    public class SimpleGameEventRaiser : MonoBehaviour
    {
        public GameEvent Event;
        /// <summary>
        /// Any negative value raises at once; zero still waits through a coroutine before raising.
        /// </summary>
        public float Delay = -1;

        /// <summary>
        /// Raises the event, after the delay if it is not negative.
        /// </summary>
        public void Raise() {
            if (Event != null)
            {
                if (Delay < 0)
                {
                    Event.Raise();
                }
                else
                {
                    StartCoroutine(RaiseDelayed());
                }
            }
        }

        private IEnumerator RaiseDelayed()
        {
            yield return new WaitForSeconds(Delay);

            // Checked again because the event may be cleared during the wait.
            if (Event != null)
            {
                Event.Raise();
            }
        }
    }
}
