/*
 * Handles a failed network request by activating a blocker and raising an event with false. From
 * there it either retries, which reverses both steps and asks the NetworkingManager to resend, or
 * it saves, clears the current user, saves again and quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WELVAZA
{
    public class ConnectionErrorModal : MonoBehaviour
    {
        public NetworkingManager NetworkingManager;
        public Button[] Buttons;

        public GameObject Blocker;
        
        public GameEvent SetPlayerInputActionsEnabledEvent;
        
        public void OnCloseButtonPressed()
        {
            StartCoroutine(SaveDataAndQuit());
        }

        public void OnRequestError()
        {
            if (Blocker != null)
            {
                Blocker.SetActive(true);
            }

            if (SetPlayerInputActionsEnabledEvent != null)
                SetPlayerInputActionsEnabledEvent.Raise(false);
        }

        public IEnumerator SaveDataAndQuit()
        {
            PersistentDataManager.Instance.SaveGame();
            // CurrentUser is cleared between the two SaveGame calls, so the second save is made
            // with no current user set.
            PersistentDataManager.Instance.GameData.CurrentUser = null;
            PersistentDataManager.Instance.SaveGame();
            // The buttons are made non-interactable so that no further presses are handled during
            // the half-second wait before Application.Quit.
            foreach (var b in Buttons)
            {
                b.interactable = false;
            }
            yield return new WaitForSeconds(0.5f);
            Application.Quit();
        }
        
        public void OnRetryButtonPressed()
        {
            if (SetPlayerInputActionsEnabledEvent != null)
                SetPlayerInputActionsEnabledEvent.Raise(true);
            
            if (Blocker != null)
            {
                Blocker.SetActive(false);
            }

            NetworkingManager.InGameRetryRequest();

        }
    }
}
