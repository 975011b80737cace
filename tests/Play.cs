using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Plays typed commands through the example's start, as a person would, and keeps what it prints.</summary>
public class Play
{
    public string Output { get; private set; } = "";

    public Play(int seed = 1)
    {
        Host.Start(seed);
    }

    public string Run(params string[] lines)
    {
        StringWriter writer = new StringWriter();
        System.Console.SetOut(writer);
        foreach (string line in lines.SelectMany(l => l.Split('\n'))) { Host.Run(line); }
        Output += writer.ToString();
        return writer.ToString();
    }

    public static string Hold(string key, float seconds) => $"press {key}\nwait {seconds}\nrelease {key}";

    public bool Quit => Engine.Quitting;
}
