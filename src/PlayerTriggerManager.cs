/*
 * Forwards trigger enter and exit contacts, from both 3D and 2D colliders, to two GameEvent
 * assets, passing the other collider's GameObject as the argument. An unassigned event is skipped,
 * so either one can be left empty.
 */
using UnityEngine;

namespace WELVAZA
{
    public class PlayerTriggerManager : MonoBehaviour
    {
        public GameEvent PlayerTriggerEnter;
        public GameEvent PlayerTriggerExit;
        
        public void OnTriggerEnter(Collider collider)
        {
            if (PlayerTriggerEnter != null)
            {
                PlayerTriggerEnter.Raise(collider.gameObject);
            }
        }
        
        public void OnTriggerExit(Collider collider)
        {
            if (PlayerTriggerExit != null)
            {
                PlayerTriggerExit.Raise(collider.gameObject);
            }
        }
        
        /// <summary>
        /// The 2D handlers raise the same events as the 3D ones, so listeners cannot tell the
        /// physics type apart.
        /// </summary>
        public void OnTriggerEnter2D(Collider2D collider)
        {
            if (PlayerTriggerEnter != null)
            {
                PlayerTriggerEnter.Raise(collider.gameObject);
            }
        }
        
        public void OnTriggerExit2D(Collider2D collider)
        {
            if (PlayerTriggerExit != null)
            {
                PlayerTriggerExit.Raise(collider.gameObject);
            }
        }
    }
}
