using UnityEngine;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    public static partial class Game
    {
        /// <summary>The management UI's settings page: exit the game, or back to the main menu.</summary>
        static ManagementUISettingsPage SettingsPage()
        {
            var page = Obj<ManagementUISettingsPage>("SettingsPage", Obj<Canvas>("SettingsCanvas").transform);
            page.SceneManagement = Scenes;
            page.MainMenuScene = MainMenu;
            Button("ExitGameButton", page.transform, "Lopeta peli", page.ExitGame);
            Button("MainMenuButton", page.transform, "Päävalikkoon", page.MainMenu);
            return page;
        }
    }
}
