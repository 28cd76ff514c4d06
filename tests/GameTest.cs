using System;
using System.IO;
using UnityEngine.StandIn;
using WELVAZA.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELVAZA.Tests
{
    /// <summary>
    /// Starts the game as the host does, in a data folder of its own, and drives it with the
    /// player's commands; tests assert on what the screen shows.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly StringWriter Output = new StringWriter();
        protected readonly StringWriter Log = new StringWriter();
        protected readonly string DataPath = Directory.CreateTempSubdirectory().FullName;

        protected GameTest()
        {
            Environment.SetEnvironmentVariable("WELVAZA_DATA_PATH", DataPath);
            Game.Setup();
            Player.Out = Output;
            Player.Log = Log;
        }

        protected void Load(SceneDefinition scene) => Player.LoadScene(scene.Path);

        /// <summary>Runs the commands, one a line, and returns what they printed.</summary>
        protected string Run(params string[] commands)
        {
            Output.GetStringBuilder().Clear();
            foreach (string c in commands) Player.Execute(c);
            return Output.ToString();
        }

        protected static string Screen() => Player.Screen();

        public virtual void Dispose()
        {
            Player.Reset();
            Directory.Delete(DataPath, true);
        }
    }
}
