// The start: starts the leaderboard stand-in server on a free local port and points the game at it,
// builds the boot scene, runs the player loop paced to the clock, and quits after the given time.
// Usage: Example [seconds = 30] [dataFolder = ./save]
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public static class Program
{
    const float FrameTime = 1f / 60f;

    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
        string dataFolder = Path.GetFullPath(args.Length > 1 ? args[1] : "save");

        EngineHost.Reset(dataFolder);
        var server = new LeaderboardServer { Log = s => Console.WriteLine("[leaderboard] " + s) };
        server.Start(0);
        PlayerPrefs.SetString("LEADERBOARD_URL", "http://127.0.0.1:" + server.Port + "/leaderboard?");
        Scenes.Install();
        Console.WriteLine($"[host] data folder {dataFolder}, leaderboard server on port {server.Port}, running {seconds} s");
        Scenes.BuildBoot();

        int frames = (int)Math.Ceiling(seconds / FrameTime);
        var clock = Stopwatch.StartNew();
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step(FrameTime);
            double wait = (i + 1) * FrameTime - clock.Elapsed.TotalSeconds;
            if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
        }

        Console.WriteLine($"[host] {frames} frames: {Scenes.Describe()}");
        EngineHost.Pause(true);
        EngineHost.Quit();
        server.Stop();
        Console.WriteLine("[host] quit");
        return 0;
    }
}
