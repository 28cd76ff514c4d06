using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using WELVAZA.Host;
using WELVAZA.Stubs;

namespace WELVAZA.Tests
{
    /// <summary>
    /// A GameTest with the game-server stand-in running in-process on a free loopback port, the
    /// game's ApiUrl pointing at it, and the menu steps that many tests share.
    /// </summary>
    public abstract class ServerTest : GameTest
    {
        protected readonly WebApplication Server;
        protected readonly GameServer.Store Store;

        /// <summary>Settings the server starts with (GAMESERVER_VERSION...).</summary>
        protected virtual Dictionary<string, string> ServerSettings => null;

        protected ServerTest()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server = GameServer.Build(url, ServerSettings);
            Server.StartAsync().Wait();
            Store = GameServer.StoreOf(Server);
            Game.Settings.ApiUrl = url;
        }

        /// <summary>Opens the main menu and signs up and logs in through it; ends on the player list.</summary>
        protected void LogIn(string email = "a@b.fi", string password = "salasana")
        {
            Load(Game.MainMenu);
            Run("wait 1", "click OpenSignUpButton", "type SignUpEmailInput " + email, "type SignUpPasswordInput " + password,
                "click SignUpButton", "wait 1", "click VerificationOkButton", "type EmailInput " + email, "type PasswordInput " + password,
                "click LogInButton", "wait 1");
        }

        /// <summary>From the player list: a new player from the save template at that index.</summary>
        protected void CreatePlayer(string name, int template = 0) =>
            Run("click NewPlayerButton", "choose TemplateDropdown " + template, "type PlayerNameInput " + name, "click CreatePlayerButton", "wait 1");

        public override void Dispose()
        {
            Server.StopAsync().Wait();
            base.Dispose();
        }
    }
}
