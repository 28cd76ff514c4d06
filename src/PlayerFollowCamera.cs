/*
 * Points the Cinemachine virtual camera on this object at the player found at start; if either is
 * missing, it logs a message and leaves the camera alone.
 */
using Cinemachine;
using UnityEngine;

namespace WELVAZA
{
    public class PlayerFollowCamera : MonoBehaviour
    {
        private GameObject player;
        private CinemachineVirtualCamera virtualCamera; 

        // Start is called before the first frame update
        void Start()
        {
            player = Utils.GetPlayer();
            virtualCamera = GetComponent<CinemachineVirtualCamera>();

            if (!virtualCamera || !player)
            {
                Debug.Log("No virtual camera and/or player found on GameObject!");
                return;
            }

            FollowPlayer();
        }

        /// <summary>
        /// Relies on both references having been found in Start.
        /// </summary>
        public void FollowPlayer()
        {
            virtualCamera.Follow = player.transform;
        }
    }
}
