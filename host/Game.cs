using UnityEngine;
using UnityEngine.StandIn;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The assets that the scenes share (scene definitions, settings, events) and the registration
    /// of each scene's builder under the path that its SceneDefinition names.
    /// </summary>
    public static partial class Game
    {
        public static SceneManagementSystem Scenes;
        public static SceneDefinition Splash, MainMenu;

        /// <summary>Makes the assets anew and registers the scene builders (a fresh player).</summary>
        public static void Setup()
        {
            Player.Reset();
            Splash = Scene("SplashScreen");
            MainMenu = Scene("MainMenu");
            Scenes = Asset<SceneManagementSystem>("SceneManagementSystem", s => s.Scenes = new[] { Splash, MainMenu });
            Player.RegisterScene(Splash.Path, BuildSplash);
            Player.RegisterScene(MainMenu.Path, BuildMainMenu);
        }

        static SceneDefinition Scene(string name) =>
            Asset<SceneDefinition>(name, d => { d.Name = name; d.Path = $"Assets/Scenes/{name}.unity"; });

        /// <summary>The slanted-colours transition that covers the screen between scenes.</summary>
        static SlantedColorsScreenTransition Transition(Transform parent)
        {
            var rect = Prefab("SlantedRect");
            rect.AddComponent<UnityEngine.UI.Image>();
            return Obj("Transition", parent).Add<SlantedColorsScreenTransition>(t =>
            {
                ((RectTransform)t.transform).sizeDelta = new Vector2(200, 100);
                t.SlantedRectPrefab = rect;
                t.Colors = new[] { Color.red, Color.blue };
            });
        }
    }
}
