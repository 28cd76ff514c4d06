/*
 * When the delete button is pressed, passes the typed email and password to the main menu manager
 * to delete a user. An empty email skips the call.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class DeleteUserMenuManager : MonoBehaviour
    {
        public MainMenuManager mainMenuManager;

        public TMP_InputField emailInputField;
        public TMP_InputField passwordInputField;

        public void DeleteUserButtonPressed()
        {
            if (string.IsNullOrEmpty(emailInputField.text)) return;

            mainMenuManager.DeleteUser(emailInputField.text, passwordInputField.text);
        }
    }
}
