/*
 * Checks phone navigation in the game scene. The HUD button and the REIOToggle input both open and
 * close the phone. Inside it, Home returns to the app list, and Back or ClosePageButton steps from
 * a child page to its parent.
 */
using Xunit;

namespace WELVAZA.Tests
{
    public class PhoneTests : GameSceneTest
    {
        [Fact]
        public void ThePhoneOpensFromTheHudAndTheHotKeyAppsOpenHomeAndBackWork()
        {
            StartGame();
            Assert.DoesNotContain("PhoneTitle", Screen());
            Run("click PhoneButton", "wait 1");
            Assert.Contains("PhoneTitle \"Koti\"", Screen());
            Assert.Contains("Label \"Tehtävät\"", Screen());
            // The Testi app opens on its first page; OpenChildPageButton opens its second.
            Run("click Testi", "wait 3", "click OpenChildPageButton", "wait 1");
            Assert.Contains("PageTitle \"Testisivu 2\"", Screen());
            Run("click BackButton", "wait 1");
            Assert.Contains("PageTitle \"Testisivu 1\"", Screen());
            Run("click HomeButton", "wait 1");
            Assert.Contains("PhoneTitle \"Koti\"", Screen());
            Run("click ClosePhoneButton", "wait 1");
            Assert.DoesNotContain("PhoneTitle", Screen());
            // The REIOToggle input opens the phone when it is closed and closes it when it is
            // open.
            Run("input REIOToggle", "wait 1");
            Assert.Contains("PhoneTitle \"Koti\"", Screen());
            Run("input REIOToggle", "wait 1");
            Assert.DoesNotContain("PhoneTitle", Screen());
        }

        [Fact]
        public void TheTestAppOpensAChildPageAndClosesIt()
        {
            StartGame();
            OpenApp("Testi");
            Assert.Contains("PageTitle \"Testisivu 1\"", Screen());
            Run("click OpenChildPageButton", "wait 1");
            Assert.Contains("PageTitle \"Testisivu 2\"", Screen());
            // The child page replaces its parent on screen instead of stacking over it.
            Assert.DoesNotContain("Testisivu 1", Screen());
            Run("click ClosePageButton", "wait 1");
            Assert.Contains("PageTitle \"Testisivu 1\"", Screen());
            Assert.DoesNotContain("Testisivu 2", Screen());
        }
    }
}
