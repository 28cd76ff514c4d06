/*
 * A static constructor runs once, before the class is first used, and checks the loaded scenes for
 * one named "UI", stopping at the first match.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

namespace WELVAZA
{
    public class Launcher
    {
        static Launcher()
        {
            var sceneFound = false;
            
            for (var i = 0; i < SceneManager.sceneCount; i++)
            {
                if (SceneManager.GetSceneAt(i).name == "UI")
                {
                    sceneFound = true;
                    break;
                }
            }
        }
    }
}
