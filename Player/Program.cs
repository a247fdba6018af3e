// The host's part: starts the engine stand-in, registers the scenes, loads Boot and runs frames in
// real time (30 a second), taking typed input that stands in for the user's taps and keys.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Scenes.Start();
        var input = new BlockingCollection<string>();
        var reader = new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null) input.Add(line);
            input.CompleteAdding();
        }) { IsBackground = true };
        reader.Start();
        Console.WriteLine("Player: scene Boot loaded; type 'help' for the commands.");

        var clock = Stopwatch.StartNew();
        long frames = 0, waitFrames = 0;
        double waitUntil = 0;
        while (!EngineHost.QuitRequested)
        {
            string line;
            // A wait of N seconds runs at least N*30 frames (the game's N seconds), however slowly they run.
            bool waited = clock.Elapsed.TotalSeconds >= waitUntil && frames >= waitFrames;
            if (waited && input.TryTake(out line))
            {
                double wait = Commands.Execute(line, Console.Out);
                waitUntil = clock.Elapsed.TotalSeconds + wait;
                waitFrames = frames + (long)Math.Ceiling(wait * 30);
                continue;
            }
            if (input.IsCompleted && waited) EngineHost.Quit();
            EngineHost.Step();
            frames++;
            var ahead = frames / 30.0 - clock.Elapsed.TotalSeconds;
            if (ahead > 0) Thread.Sleep(TimeSpan.FromSeconds(ahead));
        }
        return 0;
    }
}
