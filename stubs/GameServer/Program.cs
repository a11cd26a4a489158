// Stand-in for the game's server (not the real server): runs the listener on its own until
// killed. Port from GAME_SERVER_PORT (0 or unset = a free one).
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static void Main()
        {
            var server = StandInServer.Start(StandInServer.EnvInt("GAME_SERVER_PORT", 0));
            Console.WriteLine("Game server stand-in listening on " + server.Url);
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (sender, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
        }
    }
}
