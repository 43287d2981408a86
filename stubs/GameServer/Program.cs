// Stand-in for the game's backend server: the console program. It serves on 127.0.0.1, on the port
// given as the first argument, or GAME_SERVER_PORT, or 8085, until it is stopped (Ctrl+C). A line
// "end-season" on standard input ends the season now, as the real server does on its own.
using System;
using System.IO;
using System.Threading;

namespace GameServerStandIn {

    public static class Program {
        public static void Main(string[] args) {
            string setting = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            int port = string.IsNullOrEmpty(setting) ? 8085 : int.Parse(setting);
            using (GameServer server = new GameServer(port, Path.Combine(AppContext.BaseDirectory, "Resources", "Cards.json"))) {
                Console.WriteLine("Game server stand-in listening on http://127.0.0.1:" + port + "/");
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
                new Thread(() => {
                    string line;
                    while ((line = Console.ReadLine()) != null) {
                        if (line.Trim() == "end-season") { server.EndSeason(); Console.WriteLine("[GameServer] season ended"); }
                        else if (line.Trim() != "") Console.WriteLine("[GameServer] unknown command " + line.Trim());
                    }
                }) { IsBackground = true }.Start();
                stop.WaitOne();
            }
        }
    }
}
