// Stand-in of the game's server: the console start. Ports from the command line (GameServer [tcpPort [udpPort
// [racesWon [httpPort]]]]) or the environment (GAME_SERVER_PORT, GAME_SERVER_UDP_PORT); defaults 1934 and 1435 (the
// client itself binds UDP 1434 on the same machine, so its remote UDP port must be set to the server's).
// GAME_SERVER_RACES_WON (0): the races a new account has won today, for its daily missions. GAME_SERVER_HTTP_PORT
// (1936): the master endpoint's HTTP port (Master.cs). Runs until killed.
using System;
using System.Threading;

namespace GameServer
{
    static class Program
    {
        static void Main(string[] args)
        {
            int tcpPort = Setting(args, 0, "GAME_SERVER_PORT", 1934);
            int udpPort = Setting(args, 1, "GAME_SERVER_UDP_PORT", 1435);
            var server = new Server { Log = Console.WriteLine, RacesWon = Setting(args, 2, "GAME_SERVER_RACES_WON", 0) };
            var ports = server.Start(tcpPort, udpPort);
            server.StartMaster(Setting(args, 3, "GAME_SERVER_HTTP_PORT", 1936));
            Console.WriteLine("Game server stand-in on 127.0.0.1, TCP " + ports.Tcp + ", UDP " + ports.Udp);
            Thread.Sleep(Timeout.Infinite);
        }

        static int Setting(string[] args, int index, string variable, int fallback)
        {
            string text = args.Length > index ? args[index] : Environment.GetEnvironmentVariable(variable);
            return int.TryParse(text, out int value) ? value : fallback;
        }
    }
}
