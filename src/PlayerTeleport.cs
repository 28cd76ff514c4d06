using UnityEngine;

namespace WELVAZA
{
    public class PlayerTeleport : MonoBehaviour
    {
        public GameObject TeleportDestination;
        /// <summary>
        /// Moves the player to the destination's position. It does nothing if either one is
        /// missing.
        /// </summary>
        public void Teleport()
        {
            if (TeleportDestination != null)
            {
                GameObject player = Utils.GetPlayer();
                if (player != null)
                {
                    player.transform.position = TeleportDestination.transform.position;
                }
            }
        }
    }
}
