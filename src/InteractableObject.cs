/*
 * Shows an interaction button while an object tagged Player is inside this trigger. On Interact it
 * trades energy for the object: it spawns DropItem at the same position and rotation and destroys
 * itself.
 */
using UnityEngine;


namespace WELVAZA
{ 
    public class InteractableObject : MonoBehaviour
    {
        public ActionEnergy TaskSystem;
        public GameObject InteractionButton;
        private bool _playerInRange;
        public GameObject DropItem;
        public float InteractionEnergyCost = 1f;

        private void OnTriggerEnter(Collider collider)
        {
            if (collider.gameObject.tag == "Player")
            {
                InteractionButton.SetActive(true);
                _playerInRange = true;
            }
        }

        private void OnTriggerExit(Collider collider)
        {
            if (collider.gameObject.tag == "Player")
            {
                InteractionButton.SetActive(false);
                _playerInRange = false;
            }
        }

        public void Interact()
        {
            // Energy is read and reduced on the asset's fields directly, so with 1 left and a cost
            // of 1 the interaction goes through and leaves 0.
            if(TaskSystem.CurrentEnergy >= InteractionEnergyCost)
            {
                TaskSystem.CurrentEnergy -= InteractionEnergyCost;
                Instantiate(DropItem, transform.position, transform.rotation);
                Destroy(gameObject);
            }
        }
    }
}
