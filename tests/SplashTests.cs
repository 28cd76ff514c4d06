/*
 * Plays the splash scene on its own. The first logo is drawn at one second and faded to alpha 0 by
 * four, the splash is still the active scene, and the main menu loads about a second later.
 */
using UnityEngine.SceneManagement;
using Xunit;

namespace WELVAZA.Tests
{
    public class SplashTests : GameTest
    {
        [Fact]
        public void LogosFadeAndTheMainMenuLoads()
        {
            Load(Host.Game.Splash);
            Run("wait 1");
            Assert.Contains("Logo1 [image]\n", Screen());
            Run("wait 3");
            Assert.Contains("Logo1 [image] (alpha 0.00)", Screen());
            Assert.Equal(Host.Game.Splash.Path, SceneManager.GetActiveScene().path);
            Run("wait 1.1");
            Assert.Equal(Host.Game.MainMenu.Path, SceneManager.GetActiveScene().path);
        }
    }
}
