/*
 * One row in the main menu's player list, showing a player name and raising game events with the
 * stored player id when it is selected or its archive button is pressed.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MainMenuPlayerListItem : MonoBehaviour
    {
        public TextMeshProUGUI PlayerNameText;
        public GameEvent SetCurrentPlayer;

        public GameEvent ArchivePlayer;

        private string playerId;

        public Image Background;
        public Image ArchiveButtonBackground;
        public Color ArchiveButtonToggleColor;

        /// <summary>
        /// Archived styling is applied only when Background is assigned; a non-archived row keeps
        /// its prefab look.
        /// </summary>
        public void Init(string playerName, string playerId, bool archived = false)
        {
            PlayerNameText.text = playerName;

            this.playerId = playerId;

            if (archived && Background != null)
            {
                Background.color = Color.gray;
                // The background's shadow is made transparent so the grey archived row looks flat.
                Background.GetComponent<Shadow>().effectColor = Color.clear;
                ArchiveButtonBackground.color = ArchiveButtonToggleColor;
            }
        }

        /// <summary>
        /// Raises the player selection event with the id given in Init.
        /// </summary>
        public void OnClick()
        {
            if (SetCurrentPlayer != null)
                SetCurrentPlayer.Raise(playerId);
        }

        /// <summary>
        /// Raises the archive event with the same id; it is left to the event's listener to flip
        /// the flag.
        /// </summary>
        public void ArchiveToggle()
        {
            if (ArchivePlayer != null)
                ArchivePlayer.Raise(playerId);
        }

    }
}
