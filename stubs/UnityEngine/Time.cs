// Stand-in for Unity's Time, Debug and Application: game time advances only by the player's fixed
// steps; logs go to the player's log; the data folder comes from WELVAZA_DATA_PATH.
using System;
using System.IO;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        /// <summary>
        /// Unscaled values here follow the scaled game clock, so they slow or stop with timeScale,
        /// unlike Unity's.
        /// </summary>
        public static float unscaledDeltaTime => deltaTime;
        public static float unscaledTime => time;
        public static float timeSinceLevelLoad => time;
        /// <summary>
        /// Real time since startup is game time here, advanced only by the player's steps, not the
        /// wall clock as in Unity.
        /// </summary>
        public static float realtimeSinceStartup => time;
        public static float fixedDeltaTime { get; set; } = Player.FrameTime;
        public static float timeScale { get; set; } = 1f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = 0; deltaTime = 0; frameCount = 0; timeScale = 1f;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Player.Log.WriteLine("[log] " + message);
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Player.Log.WriteLine("[warning] " + message);
        public static void LogWarning(object message, Object context) => LogWarning(message);
        public static void LogError(object message) => Player.Log.WriteLine("[error] " + message);
        public static void LogError(object message, Object context) => LogError(message);
        public static void LogException(Exception exception) => Player.Report(exception);
        public static void LogFormat(string format, params object[] args) => Log(string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => LogError(string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => LogWarning(string.Format(format, args));
        public static void Assert(bool condition, object message = null) { if (!condition) LogError("Assertion failed: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color = default, float duration = 0f) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color = default, float duration = 0f) { }
        public static bool isDebugBuild => true;
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16, WebGLPlayer = 17 }
    public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
    public enum SystemLanguage { English = 10, Finnish = 12, Unknown = 43 }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("WELVAZA_DATA_PATH");
                if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath => Directory.GetCurrentDirectory();
        public static string streamingAssetsPath => Path.Combine(dataPath, "StreamingAssets");
        public static string version { get; set; } = "1.0.0";
        public static string productName => "WELVAZA";
        /// <summary>A Windows desktop build: the game's version check knows only Windows, Mac, Android and iOS.</summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static bool isEditor => false;
        public static bool isPlaying => true;
        public static bool isMobilePlatform => false;
        /// <summary>
        /// System language and network reachability are fixed here instead of coming from the
        /// device.
        /// </summary>
        public static SystemLanguage systemLanguage => SystemLanguage.Finnish;
        public static NetworkReachability internetReachability => NetworkReachability.ReachableViaLocalAreaNetwork;
        public static int targetFrameRate { get; set; } = -1;
        public static void Quit() => Player.QuitGame();
        public static void Quit(int exitCode) => Player.QuitGame();
        /// <summary>
        /// Only prints the address to the player's output; no browser opens.
        /// </summary>
        public static void OpenURL(string url) => Player.Out.WriteLine("open " + url);
    }
}
