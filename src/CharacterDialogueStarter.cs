/*
 * Passes its Character through one event to start that character's dialogue and through another to
 * ask for its dialogue to be reset. An event left unset is skipped.
 */
using WELVAZA;
using UnityEngine;
using UnityEngine.Serialization;

namespace WELVAZA
{
    public class CharacterDialogueStarter : MonoBehaviour
    {
        public Character Character;
        public GameEvent CharacterDialogueStartEvent;
        public GameEvent ResetCharacterDialogueEvent;

        public void StartCharacterDialogue()
        {
            CharacterDialogueStartEvent?.Raise(Character);
        }

        public void RequestDialogueReset()
        {
            ResetCharacterDialogueEvent?.Raise(Character);
        }
    }
}
