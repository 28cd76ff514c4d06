/*
 * Installs a package named on the command line, then its dependencies, from a mirror. For each
 * package, Install loads packages.json from the mirror as JavaScript in a new Jint engine and
 * exposes download, unzip, install and print to it. Script snippets then download the package
 * file, extract it when its action is 'Unzip', and call install for each dependency. The shared
 * installed set keeps a name from being processed twice in one run.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Diagnostics;
using System.Collections.Generic;
using Jint; // The Javascript Interpreter and Engine.

namespace WELVAZA
{
    class Program
    {
        private static readonly HashSet<string> installed = new HashSet<string>();
        static readonly string Mirror = Environment.GetEnvironmentVariable("WELVAZA_MIRROR") ?? "https://packages.example/mirror/master/";
        static void Main(string[] args)
        {
            // Takes the second non-empty colon-separated segment, so "welvaza:zip" gives "zip".
            string package = args[0].Split(new string[] { ":" }, StringSplitOptions.RemoveEmptyEntries)[1];
            Console.WriteLine("Getting ready to install " + package +"...");
            Install(package);
        }

        public static void Install(string package)
        {
            // Add returns false for a name already seen, which stops dependency cycles from
            // recursing forever.
            if (!installed.Add(package))
            {
                return;
            }
            Engine engine = new Engine();
            // Get the package list
            engine.Execute(new StreamReader(WebRequest.Create(Mirror + "packages.json").GetResponse().GetResponseStream()).ReadToEnd());
            engine.SetValue("download", new Action<String>(Program.Download));
            engine.SetValue("package", package);
            engine.SetValue("install", new Action<String>(Program.Install));
            engine.SetValue("unzip", new Action<String, String>(Program.UnZip));
            engine.SetValue("print", new Action<Object>(Console.WriteLine));

            Console.WriteLine("Downloading " + package + "...");
            // The download must come before the extract step, since UnZip reads the file from the
            // packages folder by its file name.
            engine.Execute("download(packages[package].file);");
            

            engine.Execute("if(packages[package].action == 'Unzip'){print('Extracting '+package+'...');unzip(packages[package].file, package);}");
            engine.Execute("for(var i = 0; i < packages[package].dependencies.length; i++){print('Getting ready to install '+packages[package].dependencies[i]+' (dependency of '+package+')...');install(packages[package].dependencies[i]);}");
        }

        public static void UnZip(String file, String to)
        {
            string baseDir = Path.GetFullPath("C:\\Ecks\\Packages\\");
            string target = Path.GetFullPath("C:\\Ecks\\Packages\\" + to);
            // GetFullPath resolves ".." segments, so a name like "..\x" falls outside the base
            // folder and is rejected.
            if (!target.StartsWith(baseDir, StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("Package name must stay inside the packages folder.", "to");
            }
            Directory.CreateDirectory(target);
            ZipFile.ExtractToDirectory("C:\\Ecks\\Packages\\"+Path.GetFileName(file),target);
        }

        public static void Download(String url)
        {
            Debug.WriteLine(Path.GetFileName(url));
            WebClient webClient = new WebClient();
            // The url is relative to Mirror, and only its last segment names the local file:
            // "zips/a.zip" is saved as C:\Ecks\Packages\a.zip.
            webClient.DownloadFile(Mirror+url, "C:\\Ecks\\Packages\\" + Path.GetFileName(url));
        }
    }
}
