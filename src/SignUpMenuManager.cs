/*
 * Forwards the sign-up form to the main menu manager, ignoring the press while the email field is
 * empty.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class SignUpMenuManager : MonoBehaviour
    {
        public MainMenuManager mainMenuManager;

        public TMP_InputField emailInputField;
        public TMP_InputField passwordInputField;

        public void SignUpButtonPressed()
        {
            if (string.IsNullOrEmpty(emailInputField.text))
                return;

            // The password goes first, matching the parameter order of SignUpUser.
            mainMenuManager.SignUpUser(passwordInputField.text, emailInputField.text);
        }

    }
}
