using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    /// <summary>
    /// The start. It does the engine's part for the first scene and no more: builds scene 0, points the socket at
    /// the server (command line: [server [port [udpPort [localUdpPort [savedData [httpPort]]]]]], or GAME_SERVER,
    /// GAME_SERVER_PORT, GAME_SERVER_UDP_PORT, GAME_CLIENT_UDP_PORT, GAME_SAVED_DATA, GAME_SERVER_HTTP_PORT; default
    /// 127.0.0.1, 1934, 1435, 1434, persistent/ beside the host, 1936: the engine's WWW requests go to the server at
    /// httpPort; GAME_SKIP_TUTORIAL=1 counts the tutorials as done), builds the menu scene (1) and the race scenes
    /// (2 run, 3 rope, 4 vehicle) when the game loads them, runs the frame loop in real time and prints what the game
    /// logs. Once scene 1 is activated it runs the commands on standard input (see Commands), one a line, and ends
    /// with 0 at the end of the input; it ends with 1 if scene 1 takes more than 60 seconds. GAME_SERVER_TYPE (debug,
    /// testFlight, release; debug by default) is the socket's server type. GAME_PROTOTYPES=1 opens the network
    /// prototypes' scene instead and runs the commands there at once. GAME_LAUNCHER=1 builds the level launcher's scene
    /// as scene 1 in the menu's place, and the race scenes it starts with the developer's tools (see LauncherScene).
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string server = Setting(args, 0, "GAME_SERVER", "127.0.0.1");
            int port = int.Parse(Setting(args, 1, "GAME_SERVER_PORT", "1934"));
            int udpPort = int.Parse(Setting(args, 2, "GAME_SERVER_UDP_PORT", "1435"));
            int localUdpPort = int.Parse(Setting(args, 3, "GAME_CLIENT_UDP_PORT", "1434"));
            Application.persistentDataPath = Setting(args, 4, "GAME_SAVED_DATA", Path.Combine(AppContext.BaseDirectory, "persistent"));
            WWW.Host = server + ":" + Setting(args, 5, "GAME_SERVER_HTTP_PORT", "1936");
            if (Environment.GetEnvironmentVariable("GAME_PROTOTYPES") == "1")
            {
                // A developer's scene holding the network prototypes, which no scene of the game's build has.
                new GameObject("SocketDeneme").AddComponent<SocketDeneme>();
                new GameObject("GServer").AddComponent<GServer>();
                Commands.Run(Console.In);
                EngineLoop.Quit();
                return 0;
            }

            bool skipTutorial = Environment.GetEnvironmentVariable("GAME_SKIP_TUTORIAL") == "1";
            Enum.TryParse(Environment.GetEnvironmentVariable("GAME_SERVER_TYPE"), out ServerType serverType);
            SceneManager.Register(0, () => LoadingScene.Build(server, port, udpPort, localUdpPort, skipTutorial, serverType));
            SceneManager.Register(1, MenuScene.Build);
            SceneManager.Register(2, () => RaceScene.Build(GameType.Run));
            SceneManager.Register(3, () => RaceScene.Build(GameType.Rope));
            SceneManager.Register(4, () => RaceScene.Build(GameType.Car));
            if (Environment.GetEnvironmentVariable("GAME_LAUNCHER") == "1")
            {
                LauncherScene.Register();
            }
            SceneManager.LoadScene(0);
            Console.WriteLine("Host: scene 0, server " + server + ":" + port);

            var clock = Stopwatch.StartNew();
            while (SceneManager.GetActiveScene().buildIndex != 1)
            {
                if (clock.Elapsed.TotalSeconds > 60)
                {
                    Console.WriteLine("Host: scene 1 was not reached in 60 seconds");
                    return 1;
                }
                EngineLoop.Frame();
                Thread.Sleep((int)(EngineLoop.FrameTime * 1000));
            }
            Console.WriteLine("Host: scene 1 activated after " + clock.Elapsed.TotalSeconds.ToString("0.0") + " s");
            Commands.Run(Console.In);
            EngineLoop.Quit();
            return 0;
        }

        static string Setting(string[] args, int index, string variable, string fallback)
        {
            string value = args.Length > index ? args[index] : Environment.GetEnvironmentVariable(variable);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }
    }
}
