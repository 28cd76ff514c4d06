/*
 * Runs the built Installer as a separate dotnet process against a static mirror served by Python's
 * http.server from the stubs folder, and checks the lines it prints and the files it writes. A
 * free port is found by binding a listener to port 0 and releasing it. The mirror is polled until
 * packages.json answers. Each install runs in a temporary folder of its own, and the finally block
 * kills the mirror and deletes both folders even when an assertion fails.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using Xunit;

namespace WELVAZA.Tests
{
    public class InstallerTests
    {
        [Fact]
        public void InstallsAPackageAndItsDependencyFromTheMirror()
        {
            string root = AppContext.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "src", "Program.cs"))) root = Path.GetDirectoryName(root);
            TcpListener free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            int port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            string mirrorUrl = "http://127.0.0.1:" + port + "/";
            string folder = Directory.CreateTempSubdirectory().FullName, other = Directory.CreateTempSubdirectory().FullName;
            ProcessStartInfo server = new ProcessStartInfo("python3", "-m http.server --bind 127.0.0.1 " + port + " --directory \"" + Path.Combine(root, "stubs", "mirror") + "\"");
            server.RedirectStandardOutput = server.RedirectStandardError = true;
            Process mirror = Process.Start(server);
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    // Up to 100 tries 100 ms apart, about ten seconds in all. A failed request
                    // comes out of Wait as an AggregateException.
                    for (int i = 0; i < 100; i++)
                    {
                        try { client.GetStringAsync(mirrorUrl + "packages.json").Wait(); break; }
                        catch (AggregateException) { Thread.Sleep(100); }
                    }
                }

                // Runs one install with the mirror passed through WELVAZA_MIRROR and the given
                // folder as the working directory. It asserts exit code 0 and returns the
                // non-empty lines, so CRLF and LF output compare alike.
                string[] Install(string package, string into)
                {
                    ProcessStartInfo run = new ProcessStartInfo("dotnet", "\"" + Assembly.Load("Installer").Location + "\" pkg:" + package);
                    run.WorkingDirectory = into;
                    run.RedirectStandardOutput = true;
                    run.Environment["WELVAZA_MIRROR"] = mirrorUrl;
                    Process installer = Process.Start(run);
                    // Reading all output before WaitForExit keeps a full pipe from stalling the
                    // child process.
                    string output = installer.StandardOutput.ReadToEnd();
                    installer.WaitForExit();
                    Assert.Equal(0, installer.ExitCode);
                    return output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                }

                // Game is downloaded and extracted, then its dependency tools is only downloaded,
                // with no extracting step; tools.txt is checked below.
                Assert.Equal(new[] {
                    "Getting ready to install game...",
                    "Downloading game...",
                    "Extracting game...",
                    "Getting ready to install tools (dependency of game)...",
                    "Downloading tools..." }, Install("game", folder));
                Assert.True(File.Exists(Path.Combine(folder, "C:\\Ecks\\Packages\\game.zip")));
                Assert.Equal("Game package.\n", File.ReadAllText(Path.Combine(folder, "C:\\Ecks\\Packages\\game", "readme.txt")));
                Assert.Equal("Tools package.\n", File.ReadAllText(Path.Combine(folder, "C:\\Ecks\\Packages\\tools.txt")));

                // A dependency that two packages share is installed once.
                Assert.Equal(new[] {
                    "Getting ready to install suite...",
                    "Downloading suite...",
                    "Getting ready to install game (dependency of suite)...",
                    "Downloading game...",
                    "Extracting game...",
                    "Getting ready to install tools (dependency of game)...",
                    "Downloading tools...",
                    "Getting ready to install extras (dependency of suite)...",
                    "Downloading extras...",
                    "Getting ready to install game (dependency of extras)..." }, Install("suite", other));
            }
            finally
            {
                // Runs whether or not the asserts passed, so no server process or temporary folder
                // is left behind.
                mirror.Kill();
                Directory.Delete(folder, true);
                Directory.Delete(other, true);
            }
        }
    }
}
