// Stand-in for the game server: the console start of GameServer (port and data folder from the command line).
using System;
using System.Threading;

namespace GameServerStandIn
{
    /// <summary>GameServer PORT [DATA_DIR]: serves until killed (port 0 picks a free one).</summary>
    static class Program
    {
        static int Main(string[] args)
        {
            int port = 0;
            if (args.Length > 0 && !int.TryParse(args[0], out port))
            {
                Console.Error.WriteLine("usage: GameServer PORT [DATA_DIR]");
                return 2;
            }
            var server = new GameServer(port, args.Length > 1 ? args[1] : null);
            server.Start();
            Console.WriteLine(server.Url);
            Console.Out.Flush();
            var stop = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            AppDomain.CurrentDomain.ProcessExit += (s, e) => stop.Set();
            stop.WaitOne();
            server.Stop();
            return 0;
        }
    }
}
