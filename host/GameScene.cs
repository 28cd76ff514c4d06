using UnityEngine;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    public static partial class Game
    {
        static void BuildGame()
        {
            PersistentData();
            SettingsPage();
        }
    }
}
