/*
 * Fills the user screen's name label from the persisted current user each time the screen is
 * enabled.
 */
using TMPro;
using UnityEngine;

namespace WELVAZA
{
    public class UserScreenManager : MonoBehaviour
    {
        public TextMeshProUGUI userNameText;

        private void OnEnable()
        {
            if (userNameText == null)
                return;

            GameData gameData = PersistentDataManager.Instance.GameData;
            // An empty or null current user name shows the fallback text instead of looking up a
            // user.
            if (!string.IsNullOrEmpty(gameData.CurrentUser))
            {
                UserData user = gameData.GetCurrentUser();

                userNameText.text = user.UserName;
            }
            else
            {
                userNameText.text = "No user.";
            }
        }

    }
}
