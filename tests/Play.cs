using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays typed commands through the example's start, as a person would, and keeps what it prints.
/// Facing north at the cockpit spawn, `look 45 0` turns right by 90 degrees.
/// </summary>
public class Play
{
    public Play(int seed = 1)
    {
        Host.Start(seed);
    }

    public string Run(params string[] lines)
    {
        StringWriter writer = new StringWriter();
        System.Console.SetOut(writer);
        foreach (string line in lines.SelectMany(l => l.Split('\n'))) { Host.Run(line); }
        return writer.ToString();
    }

    public static string Tap(string key) => Hold(key, 0.1f);

    public static string Hold(string key, float seconds) => $"press {key}\nwait {seconds}\nrelease {key}";

    public static string Walk(float seconds) => Hold("w", seconds);

    public bool Quit => Engine.Quitting;

    public static Player Player => GameplayManager.Instance.Player;

    public static int Count(string name) => Engine.Objects.Count(g => g.name == name);

    /// <summary>Day 0 from the start of MainMap: every puddle, the alarm, both tools, then the bed.</summary>
    public static readonly string[] DayZero =
    {
        "look 0 -22.5", Hold("e", 5.1f), "look 22.5 0", Hold("e", 5.1f), "look 22.5 0", Hold("e", 5.1f),
        "look 45 0", Hold("e", 5.1f), "look 45 0", Hold("e", 5.1f), "look 0 22.5",
        "look -45 0", Tap("e"), "look 90 0", Walk(5.86f), "look -45 0", Tap("e"), "look 90 0", Tap("e"),
        "look -45 0", Walk(4.2f), "look -45 0", Tap("e"), "wait 1",
    };

    /// <summary>Holds E on the storage (north-west of the cockpit spawn) until it gives this item.</summary>
    public string Loot(string item)
    {
        string said = Run("look -22.5 0");
        for (int i = 0; i < 15 && !said.Contains("Picked up " + item); i++) { said += Run(Hold("e", 4.1f)); }
        return said + Run("look 22.5 0");
    }

    /// <summary>One day from its spawn to the bed, begun again after a death.</summary>
    public string PlayDay(int day)
    {
        string said = "";
        for (int attempt = 0; attempt < 8 && !said.Contains($"day {day + 1}"); attempt++)
        {
            switch (day)
            {
                case 0:
                    said += Run(DayZero);
                    break;
                case 1:
                    said += Run(Tap("e"), "look 90 0", Walk(10), "wait 45", "look 90 0", Walk(10), Tap("e"), "look -45 0", Tap("e"));
                    break;
                case 2:
                    said += Loot("AirFilter") + Run("look 90 0", Hold("e", 5.1f), "look 45 0", Tap("e"));
                    break;
                case 3:
                    said += Loot("Fuel") + Loot("Iron") + Loot("Copper") + Run("look 22.5 0", Hold("e", 5.1f), "look -67.5 0", Tap("e"));
                    break;
            }
            said += Run("wait 1", "screen");
            if (said.Contains("open DeathScreen")) { said = Run("click Restart", "wait 1"); }
        }
        Assert.Contains($"day {day + 1}", said);
        return said;
    }

    /// <summary>
    /// Day 4: hides at the day 0 spawn while the monsters sabotage and the 120 s run out, then
    /// mends the gas tank (iron) and the electricity box (copper) with the reparer. Returns what
    /// the hiding and the mending printed, begun again after a death.
    /// </summary>
    public (string hiding, string mending) DayFour()
    {
        for (int attempt = 0; attempt < 12; attempt++)
        {
            string hiding = Run("look 90 0", Walk(10), "wait 110", "screen");
            string mending = hiding.Contains("open DeathScreen") ? "" : Run("look 90 0", Walk(10), Tap("2"), "look 67.5 0",
                Tap("e"), Hold("leftButton", 5.1f), "look -22.5 0", Hold("leftButton", 4.1f), "wait 12", "screen");
            if (mending.Contains("open EndElements")) { return (hiding, mending); }
            Run("click Restart", "wait 1");
        }
        throw new Xunit.Sdk.XunitException("day 4 was not survived");
    }

    /// <summary>Starts a game from the menu and plays the days before this one.</summary>
    public Play ToDay(int day)
    {
        Run("click Play", "wait 1");
        for (int d = 0; d < day; d++) { PlayDay(d); }
        return this;
    }
}
