using UnityEngine.StandIn;

namespace WELVAZA.Host
{
    /// <summary>
    /// The start of the game: does Unity's part. It registers a builder for each scene the game
    /// loads, loads the splash screen and hands standard input to the player (README lists the
    /// commands).
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            Game.Setup();
            Player.LoadScene(Game.Splash.Path);
            Player.Run(System.Console.In);
        }
    }
}
