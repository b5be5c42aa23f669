// Stands in for the game server's process: runs the stand-in server until Ctrl+C.
using System;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        // GameServer [port] [resourcesFolder]: port 8800 (GameConstants.SERVER_PORT) when not given, 0 for a free one.
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : VelteLix.GameConstants.SERVER_PORT;
            string resources = args.Length > 1 ? args[1] : null;
            using (Server server = new Server(port, resources))
            {
                server.Start();
                Console.WriteLine("GameServer listening on 127.0.0.1:" + server.Port);
                ManualResetEvent stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (sender, e) =>
                {
                    e.Cancel = true;
                    stop.Set();
                };
                stop.WaitOne();
            }
            return 0;
        }
    }
}
