// Stand-in for the engine's player: boots the game headless, runs the frame loop and prints the log.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 3f;
        new GameObject("GameStart").AddComponent<GameStart>();
        EngineLoop.Run(seconds);
        Console.WriteLine("Ran " + EngineLoop.FrameCount + " frames (" + seconds + " s).");
        return 0;
    }
}
