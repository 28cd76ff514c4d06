/*
 * Runs the splash scene. It fills the screen transition at once, fades each logo in over one
 * second and out again from three seconds on, and after SplashScreenTime seconds loads the next
 * scene. Nothing happens unless both the scene system and the next scene are set.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace WELVAZA
{
    /// <summary>
    /// This class controls behaviour in a splash screen scene. 
    /// </summary>
    public class SplashScreenManager : MonoBehaviour
    {
        public SceneManagementSystem SceneManagementSystem;
        public SceneDefinition NextScene;
        public float SplashScreenTime = 1f;
        public SlantedColorsScreenTransition Transition;
        public Image[] Logos;

        void Start()
        {
            if (!SceneManagementSystem || !NextScene)
            {
                Debug.LogError("Scene Management System or Next Scene is not defined!");
                return;
            }

            Transition.FillTransitionInstant();

            StartCoroutine(SplashScreenDisplay());

            foreach(Image logo in Logos)
            {
                logo.color = new Color(1f, 1f, 1f, 0f);
                logo.DOFade(1f, 1f);
                // The fade-out starts three seconds in, so with the default SplashScreenTime of 1
                // the scene load is requested before any logo begins to fade out.
                logo.DOFade(0f, 1f).SetDelay(3f);

            }
        }

        private System.Collections.IEnumerator SplashScreenDisplay()
        {
            yield return new WaitForSeconds(SplashScreenTime);
            SceneManagementSystem.LoadScene(NextScene);
        }
    }
}
