using StaRTS.Main.Bootstrap;
using StandIn;
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using StaRTS.Utils.Core;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StaRTS.Tests
{
    /// <summary>Starts the game as the host does: a fresh Engine object, then frames.</summary>
    public static class Game
    {
        public const float Frame = 1f / 30f;
        private static GameServer server;

        public static Engine Start()
        {
            PlayerLoop.Reset();
            Service.ResetAll();
            Engine engine = new GameObject("Engine").AddComponent<Engine>();
            PlayerLoop.RunFrame(0f);
            return engine;
        }

        /// <summary>The server stand-in, hosted once on a free loopback port that the game is pointed at.</summary>
        public static GameServer Server
        {
            get
            {
                if (server == null)
                {
                    TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                    probe.Start();
                    string url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                    probe.Stop();
                    server = new GameServer(url);
                    Environment.SetEnvironmentVariable("STARTS_SERVER_URL", url);
                }
                return server;
            }
        }

        /// <summary>Runs frames in real time until done gives true, for at most five seconds.</summary>
        public static void RunUntil(Func<bool> done)
        {
            for (int i = 0; i < 500 && !done(); i++)
            {
                Thread.Sleep(10);
                PlayerLoop.RunFrame(Frame);
            }
        }

        public static void Run(float seconds)
        {
            for (float t = 0f; t < seconds; t += Frame)
            {
                PlayerLoop.RunFrame(Frame);
            }
        }
    }
}
