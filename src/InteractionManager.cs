/*
 * Tracks the interactable objects whose triggers the player is inside and routes a single interact
 * input to one of them. PlayerTriggerEnter and PlayerTriggerExit sort each object into one of
 * three lists (dialogue-like objects, resource nodes, teleports). They raise a show or hide button
 * event only when a list goes from empty to non-empty or back. Interact chooses an action by
 * priority, and each action uses the most recently entered object in its list. Start loads the
 * player's inventory and the scene's world drops from the save manager and creates the lists,
 * which all the other public methods need.
 */
namespace WELVAZA
{
    using System.Collections.Generic;
    using UnityEngine;

    public class InteractionManager : MonoBehaviour
    {
        public GameEvent StartDialogue;
        public GameEvent StartCharacterDialogue;
        public GameEvent QuestStart;
        public GameEvent ShowDialogueButton;
        public GameEvent HideDialogueButton;
        List<GameObject> _dialogueObjects;
        public GameEvent DisplayHarvestButtonEvent;
        public GameEvent HideHarvestButtonEvent;
        public GameEvent DisplayTeleportButtonEvent;
        public GameEvent HideTeleportButtonEvent;
        List<WorldResourceNode> _harvestableObjects;
        List<PlayerTeleport> _teleportObjects;
        ResourceCollection _playerResourceCollection;
        WorldDropCollection _levelDropCollection;

        void Start()
        {           

            // Both collections are only looked up and logged if missing; the lists below are
            // created whether or not the save manager is found.
            PlayerSaveManager playerSaveManager = Utils.GetPlayerSaveManager();

            if (playerSaveManager != null)
            {
                _playerResourceCollection = playerSaveManager.CurrentPlayerSave.Inventory;
                _levelDropCollection = playerSaveManager.GetCurrentSceneWorldDropCollection();

                // Check that the collections exist
                if (_playerResourceCollection == null || _levelDropCollection == null)
                {
                    Debug.LogError($"Could not assign PlayerCollections in PlayerPickUpManager. Inventory: {_playerResourceCollection}, WorldDrops: {_levelDropCollection}.");
                }
            }
            else
            {
                Debug.LogError($"Could not assign PlayerCollections in PlayerPickUpManager. Inventory: {_playerResourceCollection}, WorldDrops: {_levelDropCollection}.");
            }

            // Start list and make sure that it is empty
            _harvestableObjects = new List<WorldResourceNode>();
            _dialogueObjects = new List<GameObject>();
            _teleportObjects = new List<PlayerTeleport>();
        }

        public void Interact()
        {
            // Dialogue comes first and returns early; otherwise a harvest runs, and a teleport
            // then runs too whenever one is in range. Example: inside a resource node trigger and
            // a teleport trigger at once, one press harvests and then teleports; inside a dialogue
            // trigger and a teleport trigger, it only starts dialogue.
            if (_dialogueObjects.Count > 0)
            {
                Dialogue();
                return;
            }
            else if (_harvestableObjects.Count > 0)
            {
                // Execute harvest
                Harvest();
            }
            if (_teleportObjects.Count > 0)
            {
                Teleport();
            }
        }

        public void PlayerTriggerEnter(GameObject enteredGameObject)
        {
            Dialogue dialogue = enteredGameObject.GetComponent<Dialogue>();
            QuestGiver questGiver = enteredGameObject.GetComponent<QuestGiver>();
            DialogueWorldTaskSequenceGiver dialogueWorldTaskSequence = enteredGameObject.GetComponent<DialogueWorldTaskSequenceGiver>();
            CharacterDialogueStarter characterDialogueStarter = enteredGameObject.GetComponent<CharacterDialogueStarter>();
            WorldResourceNode resourceNode = enteredGameObject.GetComponent<WorldResourceNode>();
            PlayerTeleport playerTeleport = enteredGameObject.GetComponent<PlayerTeleport>();

            // Each object goes into exactly one list, checked in this order, so a GameObject with
            // both a Dialogue and a WorldResourceNode counts only as dialogue.
            if (dialogue || questGiver || dialogueWorldTaskSequence || characterDialogueStarter)
            {
                // The button event fires only when the list goes from empty to one entry; further
                // dialogue objects are just added.
                if (_dialogueObjects.Count == 0)
                {
                    if (ShowDialogueButton)
                    {
                        ShowDialogueButton.Raise();
                    }
                }

                // Nothing checks for duplicates, so entering the same object twice adds it twice,
                // and the button then hides only after two exits.
                _dialogueObjects.Add(enteredGameObject);
            }
            else if (resourceNode != null)
            {
                if (_harvestableObjects.Count == 0)
                {
                    if (DisplayHarvestButtonEvent != null)
                    {
                        DisplayHarvestButtonEvent.Raise();
                    }
                }

                _harvestableObjects.Add(resourceNode);
            }
            else if (playerTeleport != null)
            {
                if (_teleportObjects.Count == 0)
                {
                    if (DisplayTeleportButtonEvent != null)
                    {
                        DisplayTeleportButtonEvent.Raise();
                    }
                }

                _teleportObjects.Add(playerTeleport);
            }
        }

        public void PlayerTriggerExit(GameObject exitedGameObject)
        {
            Dialogue dialogue = exitedGameObject.GetComponent<Dialogue>();
            QuestGiver questGiver = exitedGameObject.GetComponent<QuestGiver>();
            DialogueWorldTaskSequenceGiver dialogueWorldTaskSequence = exitedGameObject.GetComponent<DialogueWorldTaskSequenceGiver>();
            CharacterDialogueStarter characterDialogueStarter = exitedGameObject.GetComponent<CharacterDialogueStarter>();
            WorldResourceNode resourceNode = exitedGameObject.GetComponent<WorldResourceNode>();
            PlayerTeleport playerTeleport = exitedGameObject.GetComponent<PlayerTeleport>();

            // Uses the same classification order as PlayerTriggerEnter, so an object is removed
            // from the list it was added to as long as its components have not changed in between.
            if (dialogue || questGiver || dialogueWorldTaskSequence || characterDialogueStarter)
            {
                // List.Remove drops one occurrence and leaves the list unchanged if the object is
                // absent; the hide event follows whenever the list is then empty.
                _dialogueObjects.Remove(exitedGameObject);

                if (_dialogueObjects.Count == 0)
                {
                    if (HideDialogueButton)
                    {
                        HideDialogueButton.Raise();
                    }
                }
            }
            else if (resourceNode != null)
            {
                _harvestableObjects.Remove(resourceNode);

                if (_harvestableObjects.Count == 0)
                {
                    if (HideHarvestButtonEvent != null)
                    {
                        HideHarvestButtonEvent.Raise();
                    }
                }
            }
            else if (playerTeleport != null)
            {
                _teleportObjects.Remove(playerTeleport);

                if (_teleportObjects.Count == 0)
                {
                    if (HideTeleportButtonEvent != null)
                    {
                        HideTeleportButtonEvent.Raise();
                    }
                }
            }
        }

        public void Harvest()
        {
            if (_harvestableObjects.Count == 0)
            {
                return;
            }

            // The last entry is the most recently entered node that is still in range.
            WorldResourceNode resourceNode = _harvestableObjects[_harvestableObjects.Count - 1];

            resourceNode.Interact();
        }

        public void Teleport()
        {
            if (_teleportObjects.Count == 0)
            {
                return;
            }

            // As with Harvest, the most recently entered teleport still in range is used.
            PlayerTeleport playerTeleport = _teleportObjects[_teleportObjects.Count - 1];

            playerTeleport.Teleport();
        }
      

   
        public void Dialogue()
        {
            if (_dialogueObjects.Count == 0)
            {
                return;
            }

            // Its components are looked up again here rather than stored on entry.
            GameObject dialogueObject = _dialogueObjects[_dialogueObjects.Count - 1];

            Dialogue dialogue = dialogueObject.GetComponent<Dialogue>();
            QuestGiver questGiver = dialogueObject.GetComponent<QuestGiver>();
            DialogueWorldTaskSequenceGiver dialogueWorldTaskSequence = dialogueObject.GetComponent<DialogueWorldTaskSequenceGiver>();
            CharacterDialogueStarter characterDialogueStarter = dialogueObject.GetComponent<CharacterDialogueStarter>();

            // Every branch, including sequence givers and quest givers, is skipped when
            // StartDialogue is unassigned.
            if (StartDialogue != null)
            {
                // Here the order is plain Dialogue, then sequence giver, then character starter,
                // then quest giver; an object with several of these uses only the first one found.
                if (dialogue)
                {
                    StartDialogue?.Raise(dialogue.DialogueNode);
                }
                else if (dialogueWorldTaskSequence)
                {
                    dialogueWorldTaskSequence.Interact();
                }
                else if (characterDialogueStarter)
                {
                    StartCharacterDialogue?.Raise(characterDialogueStarter.Character);
                }
                else if (questGiver)
                {
                    // A quest giver starts nothing unless QuestStart is assigned as well as
                    // StartDialogue.
                    if (QuestStart != null)
                    {
                        QuestStart.Raise(questGiver.Quest);
                    }
                }
            }
        }
    }
}
