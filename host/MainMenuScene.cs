/*
 * Builds the main menu scene in code: a networking manager, the menu manager, one hidden object
 * per screen, the on-screen console and a player-list row prefab. Buttons call methods on the menu
 * manager or on a screen's own manager directly. List rows and request errors reach the menu
 * through events it listens to. The menu's fields are filled in only after every screen and the
 * console exist, and every screen is collected into menu.Screens.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static WELVAZA.Host.Build;

namespace WELVAZA.Host
{
    /// <summary>
    /// The main menu: its screens (log in, sign up, user, delete account, player list, new player,
    /// loading, version), the networking manager with its console logger, the on-screen console
    /// (where the menu's request failures show), and the player-list item prefab whose events
    /// reach the menu.
    /// </summary>
    public static partial class Game
    {
        static void BuildMainMenu()
        {
            PersistentData();
            var canvas = Obj<Canvas>("Canvas").transform;
            // Before the menu: its Start sets the server address that the menu's Start uses.
            var net = Obj<NetworkingManager>("NetworkingManager");
            var menu = Obj<MainMenuManager>("MainMenuManager");
            // The menu's networking manager runs no save loop, while the game scene's manager
            // keeps its default.
            net.SaveLoop = false;
            net.RequestErrorEvent = Event("RequestErrorEvent", "String", "String");
            // The logger's private fields are set by name. It raises LogToConsoleEvent, the same
            // name ConsoleLines listens for, with {0} as its message pattern.
            net.gameObject.AddComponent<ConsoleLogger>().Set("_logToConsoleEvent", Event("LogToConsoleEvent", "String")).Set("_logMessage", "{0}");
            var screens = new List<GameObject>();
            // Creates a screen as a hidden child of the canvas and records it, so menu.Screens
            // lists the screens in creation order; screens[^1] is the one just added.
            GameObject Screen(string name)
            {
                screens.Add(Obj(name, canvas).Inactive());
                return screens[^1];
            }

            var main = Screen("MainScreen");
            // The user button starts with empty text; MainMenuUserButton is given its label and
            // background.
            var userButton = Button("UserButton", main.transform, "", menu.UserButtonPressed);
            // GetComponentInChildren gets true because the main screen is already inactive, and
            // inactive children would otherwise be skipped.
            userButton.gameObject.Add<MainMenuUserButton>(u => { u.Text = userButton.GetComponentInChildren<TextMeshProUGUI>(true); u.Background = userButton.image; });
            Text("PlayersTitle", main.transform, "Pelaajat");
            var playerList = Obj("PlayerList", main.transform);
            Button("NewPlayerButton", main.transform, "Uusi pelaaja", menu.EnableCreatePlayerScreen);
            Button("ShowArchivedButton", main.transform, "Näytä arkistoidut", menu.ArchiveDisplayToggle);
            Button("ExitButton", main.transform, "Lopeta", menu.ExitGame);

            // Each form screen's manager gets the menu and has its input fields created under its
            // own object, so the inputs show and hide with the screen.
            var logIn = Screen("LogInScreen").Add<LogInMenuManager>(m =>
            {
                m.mainMenuManager = menu;
                m.emailInputField = Input("EmailInput", m.transform);
                m.passwordInputField = Input("PasswordInput", m.transform);
            });
            Button("LogInButton", logIn.transform, "Kirjaudu", logIn.LogInButtonPressed);
            Button("OpenSignUpButton", logIn.transform, "Luo tunnus", menu.EnableSignUpScreen);
            Button("LogInBackButton", logIn.transform, "Takaisin", menu.EnableMainScreen);

            var signUp = Screen("SignUpScreen").Add<SignUpMenuManager>(m =>
            {
                m.mainMenuManager = menu;
                m.emailInputField = Input("SignUpEmailInput", m.transform);
                m.passwordInputField = Input("SignUpPasswordInput", m.transform);
            });
            Button("SignUpButton", signUp.transform, "Luo tunnus", signUp.SignUpButtonPressed);
            Button("SignUpBackButton", signUp.transform, "Takaisin", menu.EnableLogInScreen);

            // The verification screen has no manager of its own, and its OK button returns to the
            // login screen.
            var verification = Screen("EmailVerificationSentScreen");
            Text("VerificationText", verification.transform, "Vahvistusviesti on lähetetty sähköpostiisi.");
            Button("VerificationOkButton", verification.transform, "OK", menu.EnableLogInScreen);

            var user = Screen("UserScreen");
            user.Add<UserScreenManager>(m => m.userNameText = Text("UserNameText", user.transform));
            Button("LogOutButton", user.transform, "Kirjaudu ulos", menu.LogOutUser);
            Button("OpenDeleteUserButton", user.transform, "Poista tunnus", menu.EnableDeleteUserScreen);
            Button("UserBackButton", user.transform, "Takaisin", menu.EnableMainScreen);

            var delete = Screen("DeleteUserScreen").Add<DeleteUserMenuManager>(m =>
            {
                m.mainMenuManager = menu;
                m.emailInputField = Input("DeleteEmailInput", m.transform);
                m.passwordInputField = Input("DeletePasswordInput", m.transform);
            });
            Button("DeleteUserButton", delete.transform, "Poista tunnus", delete.DeleteUserButtonPressed);
            Button("DeleteBackButton", delete.transform, "Takaisin", menu.EnableUserScreen);

            var create = Screen("CreatePlayerScreen").Add<CreateNewPlayerMenuManager>(m =>
            {
                m.MainMenuManager = menu;
                m.NameInput = Input("PlayerNameInput", m.transform);
                m.GameSaveTemplateDropdownInput = Obj<TMP_Dropdown>("TemplateDropdown", m.transform);
            });
            Button("CreatePlayerButton", create.transform, "Luo pelaaja", create.CreatePlayerButtonPressed);
            Button("CreateBackButton", create.transform, "Takaisin", menu.EnableMainScreen);

            var loading = Screen("LoadingScreen");
            Text("LoadingText", loading.transform, "Ladataan...");
            var version = Screen("VersionScreen");

            // The console goes under the canvas, so request failures logged by the networking
            // manager show in the menu.
            ConsoleLines(canvas);

            menu.NetworkingManager = net;
            menu.PlayerListRoot = playerList;
            // Each player row raises SetCurrentPlayer or ArchivePlayer with a string, and the
            // menu's listeners at the end of this method receive them.
            menu.PlayerListItemPrefab = PlayerListItem();
            menu.SceneManagement = Scenes;
            menu.NextScene = GameScene;
            menu.StartCinematicScene = StartCinematic;
            menu.MainScreen = main;
            menu.LogInScreen = logIn.gameObject;
            menu.SignUpScreen = signUp.gameObject;
            menu.CreatePlayerScreen = create.gameObject;
            menu.UserScreen = user;
            menu.DeleteUserScreen = delete.gameObject;
            menu.LoadingScreen = loading;
            menu.VersionScreen = version;
            menu.EmailVerificationSentScreen = verification;
            // Copies the list filled by the Screen helper, which by now holds all nine screens.
            menu.Screens = screens.ToArray();
            menu.VersionText = Text("VersionText", canvas);
            menu.VersionScreenTitleText = Text("VersionTitle", version.transform);
            menu.VersionScreenMainText = Text("VersionNotes", version.transform);
            // The new-version button starts hidden.
            menu.VersionButton = Button("VersionButton", canvas, "Uusi versio", menu.EnableVersionScreen).gameObject.Inactive();
            // The language button only calls ChangeLocale, and the menu keeps no reference to it.
            Button("LanguageButton", canvas, "FI / EN", menu.ChangeLocale);
            menu.SceneTransition = Transition(canvas);
            // A row's SetCurrentPlayer string goes to StartGameWithPlayer, and its ArchivePlayer
            // string goes to ArchivePlayerToggle.
            menu.gameObject.Listen(Event("SetCurrentPlayer", "String"), t => t.StringEvent.AddListener(menu.StartGameWithPlayer));
            menu.gameObject.Listen(Event("ArchivePlayer", "String"), t => t.StringEvent.AddListener(menu.ArchivePlayerToggle));
            // Listens to the networking manager's own RequestErrorEvent object, assigned earlier,
            // rather than naming the event again.
            menu.gameObject.Listen(net.RequestErrorEvent, t => t.StringStringEvent.AddListener(menu.OnRequestError));
        }

        /// <summary>One row of the player list: a button that chooses the player, and its archive button.</summary>
        static GameObject PlayerListItem()
        {
            // The whole row acts as a button, with its background image as the graphic, and a
            // separate archive button sits inside it.
            var item = Prefab("PlayerListItem");
            var background = item.AddComponent<Image>();
            item.AddComponent<Shadow>();
            var choose = item.AddComponent<Button>();
            // targetGraphic is the Image that the button tints when it is hovered or pressed.
            choose.targetGraphic = background;
            item.Add<MainMenuPlayerListItem>(i =>
            {
                i.PlayerNameText = Text("PlayerName", item.transform);
                i.SetCurrentPlayer = Event("SetCurrentPlayer", "String");
                i.ArchivePlayer = Event("ArchivePlayer", "String");
                i.Background = background;
                i.ArchiveButtonBackground = Button("ArchiveButton", item.transform, "Arkistoi", i.ArchiveToggle).image;
                i.ArchiveButtonToggleColor = Color.yellow;
                // A click on the row calls the item's OnClick, while the archive button calls
                // ArchiveToggle instead.
                choose.onClick.AddListener(i.OnClick);
            });
            return item;
        }

        /// <summary>The on-screen console: each LogToConsoleEvent becomes a line that fades away.</summary>
        static void ConsoleLines(Transform parent)
        {
            // Built like the game scene's console, but it listens on LogToConsoleEvent instead of
            // LogToConsole to match the menu's logger.
            var line = Prefab("ConsoleTextLine");
            line.AddComponent<CanvasGroup>();
            line.Add<ConsoleTextLine>(l => l.Text = line.AddComponent<TextMeshProUGUI>());
            var console = Obj<Console>("Console", parent);
            console.ConsoleTextLinePrefab = line;
            console.gameObject.Listen(Event("LogToConsoleEvent", "String"), t => t.StringEvent.AddListener(console.OnLogToConsole));
        }
    }
}
