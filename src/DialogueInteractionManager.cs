using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

namespace WELVAZA
{
    /// <summary>
    /// Tracks which talkable objects the player stands in, so the dialogue button shows while at
    /// least one remains.
    /// </summary>
    public class DialogueInteractionManager : MonoBehaviour
    {
        //We have to keep track of multiple GameObjects which we could start dialogue or a quest with.
        private List<GameObject> DialogueObjects = new List<GameObject>();

        //Game event that starts any casual dialogue.
        public GameEvent StartDialogue;

        //Game event that starts a quest start dialogue.
        public GameEvent QuestStart;

        //Game eventto display the dialogue button.
        public GameEvent ShowDialogueButton;

        //Game event to hide the dialogue button.
        public GameEvent HideDialogueButton;
    
        //If the player is on top of an object that can let us start a dialogue, we add it to the list and may show the button.
        public void PlayerTriggerEnter(GameObject gameObject)
        {
            Dialogue dialogue = gameObject.GetComponent<Dialogue>();
            QuestGiver questGiver = gameObject.GetComponent<QuestGiver>();
            DialogueWorldTaskSequenceGiver dialogueWorldTaskSequence = gameObject.GetComponent<DialogueWorldTaskSequenceGiver>();

            if (dialogue || questGiver || dialogueWorldTaskSequence)
            {
                // The show event fires only on the change from none to one object.
                if (DialogueObjects.Count == 0 && ShowDialogueButton)
                {
                    ShowDialogueButton.Raise();
                }
                // Entering the same object twice adds it twice, and one exit then leaves a copy in
                // the list.
                DialogueObjects.Add(gameObject);
            }
        }
    
        //If the player is no longer on top of an object that can execute a dialogue, we remove it from the list and may hide the button.
        public void PlayerTriggerExit(GameObject gameObject)
        {
            Dialogue dialogue = gameObject.GetComponent<Dialogue>();
            QuestGiver questGiver = gameObject.GetComponent<QuestGiver>();
            DialogueWorldTaskSequenceGiver dialogueWorldTaskSequence = gameObject.GetComponent<DialogueWorldTaskSequenceGiver>();

            if (dialogue || questGiver || dialogueWorldTaskSequence)
            {
                // Remove drops only one copy of the object.
                DialogueObjects.Remove(gameObject);
                if (DialogueObjects.Count == 0 && HideDialogueButton)
                {
                    HideDialogueButton.Raise();
                }
            }
        }

        //If the button to start a dialogue is pressed the dialgoue is being executed here.
        public void DialogueButtonPressed()
        {
            if (DialogueObjects.Count == 0)
            {
                return;
            }

            //We are getting the last added gameObject and check if we can start a dialogue or a quest with it.
            GameObject gameObject = DialogueObjects[DialogueObjects.Count - 1];
            Dialogue dialogue = gameObject.GetComponent<Dialogue>();
            QuestGiver questGiver = gameObject.GetComponent<QuestGiver>();
            DialogueWorldTaskSequenceGiver dialogueWorldTaskSequenceGiver = gameObject.GetComponent<DialogueWorldTaskSequenceGiver>();

            // With no StartDialogue event assigned the button press does nothing, not even for
            // givers or quests.
            if (StartDialogue != null)
            {
                //Check if dialogue object has a dialogue.
                if (dialogue)
                {
                    //Start the dialogue with the correct dialogueNode.
                    StartDialogue.Raise(dialogue.DialogueNode);

                }
                else if (dialogueWorldTaskSequenceGiver)
                {
                    //Let the giver start its dialogue or world task sequence.
                    dialogueWorldTaskSequenceGiver.Interact();
                }
                else if (questGiver && QuestStart != null)
                {
                    //If we haven't found a dialogue, we start a quest.
                    QuestStart.Raise(questGiver.Quest);
                }
            }
        }
    }
}
