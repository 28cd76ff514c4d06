/*
 * Shows the current user's name on the menu's user button, or a login prompt when nobody is logged
 * in, and tints the button to match. It refreshes each time the button is enabled.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class MainMenuUserButton : MonoBehaviour
    {
        /// <summary>
        /// Label shown when no user is logged in.
        /// </summary>
        public string LogInText = "Kirjaudu";

        private UserData _user;

        public TextMeshProUGUI Text;
        public Image Background;

        /// <summary>
        /// Index 0 colours the background and index 1 the shadow effect; arrays shorter than two
        /// leave the colours unchanged.
        /// </summary>
        public Color[] LoggedInColors;
        public Color[] LoggedOutColors;

        public void OnEnable()
        {
            UpdateUser();
        }

        /// <summary>
        /// Reads the persisted game data, so it reflects the last saved login state.
        /// </summary>
        public void UpdateUser()
        {
            GameData gameData = PersistentDataManager.Instance.GameData;
            UserData user = gameData.GetCurrentUser();

            if (user == null)
            {
                Text.text = LogInText;
                SetColors(false);
            }
            else
            {
                Text.text = user.UserName;
                SetColors(true);
            }
        }


        /// <summary>
        /// Picks the colour pair for the login state and applies it only when that pair has at
        /// least two entries.
        /// </summary>
        public void SetColors(bool loggedIn)
        {
            if (loggedIn)
            {
                if (LoggedInColors?.Length > 1)
                {
                    Background.color = LoggedInColors[0];
                    Background.GetComponent<Shadow>().effectColor = LoggedInColors[1];
                }
            }
            else
            {
                if (LoggedOutColors?.Length > 1)
                {
                    Background.color = LoggedOutColors[0];
                    Background.GetComponent<Shadow>().effectColor = LoggedOutColors[1];
                }
            }
        }

    }
}
