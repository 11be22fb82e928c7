// Stand-in for the game server, run as its own program: serves on the loopback address of STARTS_SERVER_URL until Ctrl+C.
using System;
using System.Threading;

namespace StandIn
{
    public static class Program
    {
        public static void Main()
        {
            string url = Environment.GetEnvironmentVariable("STARTS_SERVER_URL") ?? "http://127.0.0.1:8700/";
            ManualResetEventSlim stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (sender, e) =>
            {
                e.Cancel = true;
                stop.Set();
            };
            using (GameServer server = new GameServer(url))
            {
                Console.WriteLine("Server stand-in listening on " + url);
                stop.Wait();
            }
        }
    }
}
