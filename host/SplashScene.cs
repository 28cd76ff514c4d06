/*
 * Builds the splash scene: a canvas with a transition and two logo images, and a
 * SplashScreenManager given those, a five-second splash time and the main menu as its next scene.
 */
using UnityEngine;
using UnityEngine.UI;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    public static partial class Game
    {
        static void BuildSplash()
        {
            PersistentData();
            var canvas = Obj<Canvas>("Canvas").transform;
            var transition = Transition(canvas);
            var logos = new[] { Image("Logo1", canvas), Image("Logo2", canvas) };
            Obj("SplashScreenManager").Add<SplashScreenManager>(m =>
            {
                m.SceneManagementSystem = Scenes;
                m.NextScene = MainMenu;
                m.SplashScreenTime = 5f;
                m.Transition = transition;
                m.Logos = logos;
            });
        }
    }
}
