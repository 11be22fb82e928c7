// The host's part: plays Unity for the game, making the Engine object of the first scene and running its frames.
using System;
using System.Threading;
using StaRTS.Main.Bootstrap;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        CancellationTokenSource stop = new CancellationTokenSource();
        Console.CancelKeyPress += (sender, e) =>
        {
            e.Cancel = true;
            stop.Cancel();
        };
        string seconds = Environment.GetEnvironmentVariable("STARTS_RUN_SECONDS");
        if (!string.IsNullOrEmpty(seconds))
        {
            stop.CancelAfter(TimeSpan.FromSeconds(double.Parse(seconds)));
        }
        new GameObject("Engine").AddComponent<Engine>();
        PlayerLoop.Run(30, stop.Token);
        Console.WriteLine("Stopped after " + Time.time.ToString("0.0") + " s of play.");
    }
}
