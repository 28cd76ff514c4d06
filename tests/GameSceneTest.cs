using System.Linq;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using WELVAZA.Host;
using WELVAZA.Stubs;

namespace WELVAZA.Tests
{
    /// <summary>
    /// A game-scene test: a player made as the menu's offline path makes one
    /// (PersistentDataManager.CreateNewPlayer), then the game scene; and, where a test needs it,
    /// the game server in-process with a user logged in through the game's NetworkingManager.
    /// </summary>
    public abstract class GameSceneTest : GameTest
    {
        protected WebApplication Server;

        /// <summary>A new player from the save template (the first, a new player, when none is given).</summary>
        protected void StartGame(PlayerGameSave template = null)
        {
            Load(Game.GameScene);
            PersistentDataManager.Instance.CreateNewPlayer("Testi", null, template);
            PersistentDataManager.Instance.SaveGame();
            Load(Game.GameScene);
            Run("wait 0.1");
        }

        /// <summary>The robot's screen colour: green or red after an answer.</summary>
        protected static UnityEngine.Color RobotScreen() => UnityEngine.Object.FindObjectOfType<RobotWorldTaskScreen>().ScreenBackground.color;

        /// <summary>Starts a world-task sequence from the selector and clicks through its intro dialogue.</summary>
        protected void StartFromSelector(string sequence) =>
            Run("click WorldTaskSelectorButton", "click " + sequence, "wait 0.1", "click DialogueContinueButton", "wait 1");

        /// <summary>Opens the phone from the HUD and an app from the listing.</summary>
        protected void OpenApp(string app) => Run("click PhoneButton", "wait 0.5", "click " + app, "wait 4");

        protected static string FreeUrl()
        {
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            return "http://127.0.0.1:" + port;
        }

        /// <summary>Starts the server, then signs up, logs in and sends the current player through the game's own routines.</summary>
        protected GameServer.Store StartGameLoggedIn()
        {
            Game.Settings.ApiUrl = FreeUrl();
            Server = GameServer.Build(Game.Settings.ApiUrl);
            Server.StartAsync().Wait();
            StartGame();
            NetworkingManager n = Game.Networking;
            foreach (var routine in new[] { n.SignUpRoutine("salasana", "testi@koulu.fi"), n.LoginRoutine("testi@koulu.fi", "salasana") })
            {
                n.StartCoroutine(routine);
                Run("wait 0.1");
            }
            var data = PersistentDataManager.Instance;
            n.StartCoroutine(n.CreatePlayerRoutine(data.CurrentPlayerGameData, data.CurrentPlayerAdaptationData));
            Run("wait 0.1");
            return GameServer.StoreOf(Server);
        }

        public override void Dispose()
        {
            Server?.StopAsync().Wait();
            base.Dispose();
        }
    }
}
