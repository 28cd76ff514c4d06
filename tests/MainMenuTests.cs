/*
 * Drives the main menu scene end to end. Each test loads a scene, feeds Run command strings (wait,
 * click, type, choose), then checks the Screen() text dump, the server's Store and
 * PersistentDataManager. Both classes inherit ServerTest, whose constructor starts an in-process
 * game server on a free loopback port and points Game.Settings.ApiUrl at it. Its LogIn and
 * CreatePlayer helpers hold the menu steps that several tests share. VersionCheckTests starts that
 * server with version settings so the menu opens on the version screen.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Localization.Settings;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using WELVAZA.Host;
using Xunit;

namespace WELVAZA.Tests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so each test gets its own server from the
    /// ServerTest constructor, and Dispose stops it afterwards.
    /// </summary>
    public class MainMenuTests : ServerTest
    {
        [Fact]
        public void SignUpShowsTheVerificationScreen()
        {
            Load(Game.MainMenu);
            // The leading wait lets the loaded scene run for a second before any input goes in.
            Run("wait 1", "click OpenSignUpButton", "type SignUpEmailInput a@b.fi", "type SignUpPasswordInput salasana", "click SignUpButton", "wait 1");
            // Only the start of the verification text is matched, because Contains runs over the
            // whole screen dump.
            Assert.Contains("VerificationText \"Vahvistusviesti", Screen());
            // Assert.Single fails unless exactly one user was stored, and it returns that user so
            // the typed email can be compared.
            Assert.Equal("a@b.fi", Assert.Single(Store.Users).Email);
        }

        [Fact]
        public void LogInListsTheServersPlayers_AWrongPasswordShowsTheErrorOnTheLogInScreen()
        {
            // The player's Owner and the Users list in its GameData both carry the user id "7",
            // which ties the seeded player to the seeded account.
            Store.Users.Add(new Stubs.GameServer.User("7", "a@b.fi", "salasana"));
            Store.Players.Add(new Stubs.GameServer.Player
            {
                Id = "p1", PlayerName = "Palvelin", Owner = "7", Pk = 1,
                GameData = "{\"_id\":\"p1\",\"PlayerName\":\"Palvelin\",\"Users\":[\"7\"]}", AdaptationData = "{}",
            });
            Load(Game.MainMenu);
            Run("wait 1", "type EmailInput a@b.fi", "type PasswordInput vaara", "click LogInButton", "wait 1");
            // The wrong password is tried first; its error goes to a console line.
            Assert.Contains("ConsoleTextLine(Clone) \"Kirjautuminen ei onnistunut!\"", Screen());
            // No RetryButton means a rejected log-in is not handled like a lost connection, which
            // does offer one in NetworkingTests.
            Assert.DoesNotContain("RetryButton", Screen());
            Assert.Contains("LogInButton", Screen());
            // The email is not typed again, so the second attempt relies on the form keeping the
            // first entry.
            Run("type PasswordInput salasana", "click LogInButton", "wait 1");
            Assert.Contains("PlayerName \"Palvelin\"", Screen());
            // In the dump, children are indented two spaces under their parent, so this checks
            // that the UserButton's label holds the logged-in email.
            Assert.Contains("UserButton [button] [image]\n  Label \"a@b.fi\"", Screen());
        }

        [Fact]
        public void LogOutEndsTheSessionAndShowsTheLogInScreen()
        {
            LogIn();
            Run("click UserButton", "click LogOutButton", "wait 1");
            Assert.Contains("LogInButton", Screen());
            // An empty Sessions list shows that logging out reached the server, not just the local
            // screen.
            Assert.Empty(Store.Sessions);
            Run("click LogInBackButton");
            Assert.Contains("Label \"Kirjaudu\"", Screen());
        }

        [Fact]
        public void DeleteAccountNeedsTheUsersOwnEmail()
        {
            LogIn();
            // A wrong email with the right password must leave the account in place and the form
            // open.
            Run("click UserButton", "click OpenDeleteUserButton", "type DeleteEmailInput b@b.fi", "type DeletePasswordInput salasana", "click DeleteUserButton", "wait 1");
            Assert.Contains("DeleteUserButton", Screen());
            Assert.Single(Store.Users);
            Run("type DeleteEmailInput a@b.fi", "click DeleteUserButton", "wait 1");
            Assert.Empty(Store.Users);
            Assert.Contains("LogInButton", Screen());
            // Deleting the account also clears the current user held in local game data.
            Assert.Null(PersistentDataManager.Instance.GameData.GetCurrentUser());
        }

        [Fact]
        public void CreatePlayerOnlineThenWithTheServerDown()
        {
            LogIn();
            CreatePlayer("Pekka");
            Assert.Contains("PlayerName \"Pekka\"", Screen());
            Assert.Equal("Pekka", Assert.Single(Store.Players).PlayerName);
            // The local save for the new player, loaded by its server Id, carries the same Pk as
            // the server record.
            Assert.Equal(Store.Players[0].Pk, PersistentDataManager.Instance.LoadPlayerData(Store.Players[0].Id).GameData.Pk);

            // Once the server is stopped, every later request from the menu fails.
            Server.StopAsync().Wait();
            CreatePlayer("Liisa");
            Assert.Contains("\"Pelaajan luominen ei onnistunut!\"", Screen());
            Assert.Contains("LogInButton", Screen());
            // A failed creation leaves no local trace of the player.
            Assert.DoesNotContain(PersistentDataManager.Instance.GameData.PlayerInfos, p => p.PlayerName == "Liisa");
            // The back button leads to a player list that works offline. There the player is
            // created locally, and the server-side player from before is not listed.
            Run("click LogInBackButton");
            CreatePlayer("Liisa");
            Assert.Contains("PlayerName \"Liisa\"", Screen());
            Assert.DoesNotContain("PlayerName \"Pekka\"", Screen());
        }

        [Fact]
        public void ArchiveAPlayerThenChoose_ANewPlayerGetsTheCinematic()
        {
            LogIn();
            CreatePlayer("Uusi");
            // Template 1 gives a player who has already played, while template 0 gives a new one;
            // the two scenes asserted below tell them apart.
            CreatePlayer("Kokenut", 1);
            // The Store check shows that the ArchiveButton clicked belongs to the player created
            // first.
            Run("click ArchiveButton", "wait 1");
            Assert.True(Store.Players.Single(p => p.PlayerName == "Uusi").Archived);
            Assert.DoesNotContain("PlayerName \"Uusi\"", Screen());
            // With the other player archived, only one list item is left, so this click enters the
            // template-1 player and lands in the game scene.
            Run("click PlayerListItem(Clone)", "wait 3");
            Assert.Equal(Game.GameScene.Path, SceneManager.GetActiveScene().path);
            Assert.Equal("Kokenut", PersistentDataManager.Instance.CurrentPlayerGameData.PlayerName);

            Load(Game.MainMenu);
            // Archived players are listed only after ShowArchivedButton is pressed.
            Run("wait 1", "click ShowArchivedButton");
            Assert.Contains("PlayerName \"Uusi\"", Screen());
            Run("click PlayerListItem(Clone)", "wait 3");
            // The new template-0 player goes to the start cinematic instead of the game scene.
            Assert.Equal(Game.StartCinematic.Path, SceneManager.GetActiveScene().path);
        }

        [Fact]
        public void LanguageToggleSwitchesLocale()
        {
            Load(Game.MainMenu);
            Run("wait 1", "click LanguageButton", "wait 1");
            // Two presses swap the locale code from "fi" to "en" and back again.
            Assert.Equal("en", LocalizationSettings.SelectedLocale.Identifier.Code);
            Run("click LanguageButton", "wait 1");
            Assert.Equal("fi", LocalizationSettings.SelectedLocale.Identifier.Code);
        }

        [Fact]
        public void SettingsPageGoesBackToTheMenuAndExits()
        {
            Load(Game.MainMenu);
            // No one logs in here; the back button reaches the offline player list.
            Run("wait 1", "click LogInBackButton");
            CreatePlayer("Kokenut", 1);
            Run("click PlayerListItem(Clone)", "wait 3", "click SettingsTabButton", "wait 1", "click MainMenuButton", "wait 1");
            Assert.Equal(Game.MainMenu.Path, SceneManager.GetActiveScene().path);
            Run("click LogInBackButton", "click PlayerListItem(Clone)", "wait 3", "click SettingsTabButton", "wait 1", "click ExitGameButton", "wait 1");
            // Player.Quit records the exit request, so the test process keeps running and can
            // assert on it.
            Assert.True(Player.Quit);
        }
    }

    public class VersionCheckTests : ServerTest
    {
        /// <summary>
        /// The ServerTest constructor reads this property, which runs before derived fields are
        /// set. A computed property that builds a new dictionary on each read works there, where a
        /// field would still be null.
        /// </summary>
        protected override Dictionary<string, string> ServerSettings => new Dictionary<string, string>
        {
            ["GAMESERVER_VERSION"] = "1.1.0", ["GAMESERVER_BEHAVIOUR"] = "BLOCK", ["GAMESERVER_RELEASE_NOTES"] = "Uusia tehtäviä",
        };

        [Fact]
        public void ANewerServerVersionMarksTheLabelAndBlockShowsTheVersionScreen()
        {
            Load(Game.MainMenu);
            Run("wait 1");
            // The local version label gets " !" appended when the server reports a newer version.
            Assert.Contains("VersionText \"1.0.0 !\"", Screen());
            Assert.Contains("VersionTitle \"1.1.0\"\nVersionNotes \"Uusia tehtäviä\"", Screen());
            // With the BLOCK behaviour, the version screen replaces the log-in form.
            Assert.DoesNotContain("LogInButton", Screen());
        }
    }
}
