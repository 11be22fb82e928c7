using StaRTS.Main.Bootstrap;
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

        public static Engine Start()
        {
            PlayerLoop.Reset();
            Service.ResetAll();
            Engine engine = new GameObject("Engine").AddComponent<Engine>();
            PlayerLoop.RunFrame(0f);
            return engine;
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
