/*
 * Settings tab offering quit and return-to-main-menu actions. Each action saves locally and waits
 * briefly. If a NetworkingManager is assigned, it then waits for the player-data save before
 * quitting or loading the main menu scene.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WELVAZA
{
    public class ManagementUISettingsPage : ManagementUITab
    {
        [SerializeField] public NetworkingManager Networking;
        [SerializeField] public GameEvent StartTransitionEvent;
        /// <summary>
        /// Set by the first ExitGame or MainMenu call and never cleared here, so later presses are
        /// ignored and only one save sequence runs.
        /// </summary>
        private bool _exiting = false;
        
        [SerializeField] public SceneManagementSystem SceneManagement;
        [SerializeField] public SceneDefinition MainMenuScene;

        private void Start()
        {

        }

        public override void Init(ManagementUIManager manager)
        {

        }

        public void ExitGame()
        {
            if (_exiting)
            {
                return;
            }

            _exiting = true;
            
            if (StartTransitionEvent != null)
            {
                StartTransitionEvent.Raise();
            }

            // Only the quit path raises the transition event.
            StartCoroutine(SaveDataAndQuit());
        }

        public void MainMenu()
        {
            if (_exiting)
            {
                return;
            }

            _exiting = true;

            StartCoroutine(SaveDataAndMainMenu());
        }

        public IEnumerator SaveDataAndQuit()
        {
            PersistentDataManager.Instance.SaveGame();
            // Pauses a quarter second between the local save and the network save.
            yield return new WaitForSeconds(0.25f);
            if (Networking != null)
            {
                // Yielding the nested coroutine holds the quit until the network save routine has
                // finished.
                yield return StartCoroutine(Networking.SaveCurrentPlayerDataRoutine());
            }
            
            Application.Quit();
        }
        
        public IEnumerator SaveDataAndMainMenu()
        {
            PersistentDataManager.Instance.SaveGame();
            yield return new WaitForSeconds(0.25f);
            
            if (Networking != null)
            {
                yield return StartCoroutine(Networking.SaveCurrentPlayerDataRoutine());
            }
            
            SceneManagement.LoadScene(MainMenuScene);
        }
    }
}
