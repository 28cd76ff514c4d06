/*
 * Saves the current player data and then loads the assigned scene when LoadScene is called, doing
 * nothing unless both references are set.
 */
using UnityEngine;

namespace WELVAZA
{
    public class ButtonSceneLoader : MonoBehaviour
    {
        public SceneManagementSystem SceneManagement;
        public SceneDefinition SceneDefinition;

        public void LoadScene()
        {
            if (SceneDefinition != null && SceneManagement != null)
            {
                PersistentDataManager.Instance.SaveCurrentPlayerData();
                SceneManagement.LoadScene(SceneDefinition);
            }
        }
    }
}
