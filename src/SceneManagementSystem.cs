/*
 * Loads a SceneDefinition by passing its Path to SceneManager.LoadScene, which in its default
 * single mode replaces the open scenes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WELVAZA
{
    [CreateAssetMenu(menuName = "WELVAZA/SceneManagement/SceneManagementSystem", order = 0)]
    public class SceneManagementSystem : ScriptableObject
    {
        public SceneDefinition[] Scenes;

        public void LoadScene(SceneDefinition scene)
        {
            SceneManager.LoadScene(scene.Path);
        }
    }
}
