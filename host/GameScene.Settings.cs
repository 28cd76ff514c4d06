using UnityEngine;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    public static partial class Game
    {
        /// <summary>The management UI's settings page (its last tab): exit the game, or back to the main menu.</summary>
        static ManagementUISettingsPage SettingsPage(Transform tabs)
        {
            var page = Obj<ManagementUISettingsPage>("SettingsPage", tabs);
            page.SceneManagement = Scenes;
            page.MainMenuScene = MainMenu;
            page.Networking = Networking;
            Button("ExitGameButton", page.transform, "Lopeta peli", page.ExitGame);
            Button("MainMenuButton", page.transform, "Päävalikkoon", page.MainMenu);
            return page;
        }
    }
}
