/*
 * When the log-in button is pressed, passes the typed email and password to the main menu manager
 * to log in. An empty email skips the call.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class LogInMenuManager : MonoBehaviour
    {
        public MainMenuManager mainMenuManager;

        public TMP_InputField emailInputField;
        public TMP_InputField passwordInputField;

        public void LogInButtonPressed()
        {
            if (string.IsNullOrEmpty(emailInputField.text)) return;

            mainMenuManager.LogInUser(emailInputField.text, passwordInputField.text);
        }
    }
}
