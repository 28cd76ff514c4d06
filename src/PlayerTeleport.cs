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
                    // The body is moved too, so the next physics step does not pull the player back.
                    Rigidbody2D rbody = player.GetComponent<Rigidbody2D>();
                    if (rbody) rbody.position = TeleportDestination.transform.position;
                }
            }
        }
    }
}
