/*
 * Plays days 1 to 4 through Play's command scripts, reaching each day with ToDay and sometimes
 * setting up a case by clearing the inventory with SetMaterials or damaging the electric box
 * directly. Tests read monster distances and bearings, health, timers and task texts from the
 * printed screen dumps. Polling loops with fixed caps wait for events that depend on how the
 * monsters move. Where a monster can kill the player mid-script, the Play helpers, and one test
 * here, restart and replay, so the assertions only see a run that got through.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Assets.Scripts;
using UnityEngine;
using Xunit;

/// <summary>Days 1 to 4: the day tasks, the monsters, death and the end.</summary>
public class LaterDaysTests
{
    /// <summary>
    /// Captures a visible monster's distance in metres and its bearing in degrees, which may be
    /// negative.
    /// </summary>
    private static readonly Regex Monster = new Regex(@"see Monster\(Clone\) at ([\d.]+) m, bearing (-?\d+)");

    [Fact]
    public void TaserStopsTheMonsterInFrontForFiveSeconds()
    {
        Play play = new Play().ToDay(1);
        play.Run(Play.Tap("e"), Play.Tap("1"), "look 22.5 0");
        Match seen = null;
        for (int i = 0; i < 200 && seen == null; i++)
        {
            // Polls every 0.1 s for up to 20 s until a monster is within 8 m.
            seen = Monster.Matches(play.Run("wait 0.1", "screen")).FirstOrDefault(m => float.Parse(m.Groups[1].Value) < 8);
        }
        // Turns by half the bearing because look input counts half degrees, so the player faces
        // the monster before firing.
        play.Run($"look {float.Parse(seen.Groups[2].Value) / 2} 0", Play.Tap("leftButton"));
        string[] fired = Monster.Matches(play.Run("screen")).Select(m => m.Value).ToArray();
        // The stunned monster is the one whose exact line, distance and bearing included, is
        // unchanged a second later; it is still frozen at 4.5 s and has moved by 5.5 s.
        string stunned = fired.First(play.Run("wait 1", "screen").Contains);
        Assert.Contains(stunned, play.Run("wait 3.5", "screen"));
        Assert.DoesNotContain(stunned, play.Run("wait 1", "screen"));
    }

    [Fact]
    public void WateringCountsDownRefusesEarlyCallsMonstersAndCompletes()
    {
        Play play = new Play().ToDay(1);
        // Tapping E at the day-1 spawn starts the watering with a timer from 0:59; a second tap
        // before it runs out is refused.
        string on = play.Run(Play.Tap("e"), "screen");
        Assert.Contains("shows Timer: 0:59", on);
        Assert.Contains("text Task(Clone): Wait, then switch off the watering system", on);
        Assert.Contains("Please wait, the plants haven’t been watered enough.", play.Run(Play.Tap("e")));
        Assert.DoesNotContain("Task completed", play.Run("wait 0.1"));
        // Eight seconds into the watering a monster is within 20 m.
        Match near = Monster.Match(play.Run("look 22.5 0", "wait 8", "screen"));
        Assert.True(near.Success && float.Parse(near.Groups[1].Value) < 20);
        // Walks away, waits out the timer, returns and switches off; if the player died or the
        // task did not finish, the day is replayed from a restart through PlayDay(1).
        string off = play.Run("look 67.5 0", Play.Walk(10), "wait 40", "look 90 0", Play.Walk(10), Play.Tap("e"));
        if (off.Contains("open DeathScreen") || !off.Contains("Task completed")) { off = play.Run("click Restart", "wait 1") + play.PlayDay(1); }
        Assert.Contains("text Timer: 0:00", off);
        Assert.Contains("Task completed", off);
    }

    [Fact]
    public void StorageGivesOneOfTheMaterials()
    {
        Play play = new Play().ToDay(1);
        // Holding E for about 4 s at the storage north-west of spawn yields one of the four
        // material types.
        string said = play.Run("look -22.5 0", Play.Hold("e", 4.1f));
        Assert.Matches(@"Picked up (Iron|Copper|AirFilter|Fuel)\n", said);
    }

    [Fact]
    public void AirPurifierWantsAFilterThenUsesIt()
    {
        Play play = new Play().ToDay(2);
        // Emptying the inventory forces the refusal; Loot then holds on the storage until a filter
        // arrives.
        Play.Player.SetMaterials(new Dictionary<ItemType, int>());
        Assert.Contains("You don't have any AirFilter. You need 1", play.Run("look 90 0", Play.Tap("e")));
        play.Run("look 90 0");
        play.Loot("AirFilter");
        int filters = Play.Player.GetMaterialsCopy()[ItemType.AirFilter];
        string said = play.Run("look 90 0", Play.Hold("e", 5.1f));
        Assert.Contains("Task completed", said);
        // GetValueOrDefault covers the entry being gone once the count reaches 0.
        Assert.Equal(filters - 1, Play.Player.GetMaterialsCopy().GetValueOrDefault(ItemType.AirFilter));
    }

    [Fact]
    public void GasTankWantsFuelThenUsesIt()
    {
        Play play = new Play().ToDay(3);
        Play.Player.SetMaterials(new Dictionary<ItemType, int>());
        Assert.Contains("You don't have any Fuel. You need 1", play.Run("look 22.5 0", Play.Tap("e")));
        play.Run("look -22.5 0");
        play.Loot("Fuel");
        string said = play.Run("look 22.5 0", Play.Hold("e", 5.1f));
        Assert.Contains("Task completed", said);
        // Loot stops at the first fuel, so spending that one fuel leaves no Fuel key at all.
        Assert.DoesNotContain(ItemType.Fuel, Play.Player.GetMaterialsCopy().Keys);
    }

    [Fact]
    public void MonstersSabotageAndTheReparerMendsWithMaterials()
    {
        Play play = new Play().ToDay(4);
        (string hiding, string mending) = play.DayFour();
        int repairs = Regex.Matches(hiding, @"shows Task\(Clone\): Repare (Gas tank|electricity)").Count;
        Assert.InRange(repairs, 1, 2);
        Assert.Contains("Equip reparer and hold left mouse button", mending);
        Assert.Equal(repairs + 1, Regex.Matches(mending, "Task completed").Count);
        Assert.DoesNotContain("shows Task(Clone): Repare", mending);
    }

    [Fact]
    public void RepairWithoutItsMaterialLeavesTheTaskOpen()
    {
        Play play = new Play().ToDay(4);
        Play.Player.SetMaterials(new Dictionary<ItemType, int>());
        // Damages the box directly so the repair is attempted with an empty inventory.
        Engine.Objects.Single(g => g.name == "ElectricBox").GetComponent<EletricBreakable>().Damage(1);
        string said = play.Run(Play.Tap("2"), "look 45 0", Play.Hold("leftButton", 4.1f), "screen");
        Assert.Contains("You don't have any Copper. You need 1", said);
        Assert.Contains("shows Task(Clone): Repare electricity", said);
    }

    [Fact]
    public void SurvivingDayFourEndsTheGameOnlyWhenRepairsAreDone()
    {
        Play play = new Play().ToDay(4);
        (string hiding, string mending) = play.DayFour();
        Assert.DoesNotContain("EndScreen", hiding);
        Assert.Contains("shows Task(Clone): Repare", hiding);
        Assert.Contains("sound monologue-end", mending);
        // The explosion sound must come after the end monologue; a missing explosion gives IndexOf
        // -1, which falls outside the range.
        Assert.InRange(mending.IndexOf("sound explosion"), mending.IndexOf("sound monologue-end") + 1, mending.Length);
        Assert.Contains("open EndScreen", mending);
        Assert.Contains("open EndElements", mending);
        play.Run("click Exit");
        Assert.True(play.Quit);
    }

    [Fact]
    public void MonstersComeToNoiseAndHitByTheDaysDamage()
    {
        Play play = new Play().ToDay(1);
        // Starting the watering and walking a little draws monsters; health is sampled every 0.02
        // s for up to 20 s until it reaches 0.
        play.Run(Play.Tap("e"), Play.Walk(2.5f));
        List<int> health = new List<int>();
        for (int i = 0; i < 1000 && !health.Contains(0); i++)
        {
            health.Add(int.Parse(Regex.Match(play.Run("wait 0.02", "screen"), @"HealthBar: (-?\d+)").Groups[1].Value));
        }
        Assert.Contains(90, health);
        Assert.Contains(0, health);
        // Day-1 hits cost 10 each, so every sample is a multiple of 10 and 90 appears after the
        // first hit; after 0, health keeps falling below zero.
        Assert.All(health, h => Assert.Equal(0, h % 10));
        play.Run("wait 5");
        Assert.True(Play.Player.Health < 0);
    }

    [Fact]
    public void DeathFreesTheCursorAndRestartOrMainMenuFollow()
    {
        Play play = new Play().ToDay(1);
        // Looting first makes the inventory non-empty, so the empty inventory after restart shows
        // materials are reset.
        Assert.Contains("Picked up", play.Run("look -22.5 0", Play.Hold("e", 4.1f), "look 22.5 0"));
        string dead = play.Run(Play.Tap("e"), Play.Walk(2.5f), "wait 30", "screen");
        Assert.Contains("open DeathScreen", dead);
        Assert.Contains("cursor free", dead);
        Assert.Matches(@"HealthBar: -?\d+\n", dead);
        // While dead, walking leaves the position unchanged.
        string still = play.Run("screen", Play.Walk(1), "screen");
        MatchCollection at = Regex.Matches(still, "player at .*");
        Assert.Equal(at[0].Value, at[1].Value);

        // Restart replays the same day at full health with the cursor locked again; MainMenu
        // followed by Play starts over from day 0.
        string restarted = play.Run("click Restart", "wait 1", "screen");
        Assert.Contains("scene MainMap, day 1", restarted);
        Assert.Contains("HealthBar: 100", restarted);
        Assert.Contains("cursor locked", restarted);
        Assert.Empty(Play.Player.GetMaterialsCopy());

        Assert.Contains("open DeathScreen", play.Run(Play.Tap("e"), Play.Walk(2.5f), "wait 30", "screen"));
        Assert.Contains("scene MainMenu", play.Run("click MainMenu", "wait 1", "screen"));
        Assert.Contains("scene MainMap, day 0", play.Run("click Play", "wait 1", "screen"));
    }

    [Fact]
    public void FirstSightOfAMonsterPlaysItsMonologueOnce()
    {
        Play play = new Play().ToDay(1);
        // Turns toward a monster, away and back again; the monster monologue sounds only on the
        // first sight.
        string said = play.Run(Play.Tap("e"), "look 15 0", "wait 15", "look -15 0", "wait 1", "look 15 0", "wait 2");
        Assert.Single(Regex.Matches(said, "sound monologue-monster"));
    }

    [Fact]
    public void MusicPlaysAfterAPauseAndSwitchesZoneAtTheCockpit()
    {
        Play play = new Play();
        // The outside track starts within 181 s of pressing Play; walking into the cockpit stops
        // it, and the cockpit track follows after another long pause.
        Assert.Contains("sound outside-track", play.Run("click Play", "wait 181"));
        Assert.DoesNotContain("playing outside-track", play.Run(Play.Walk(5.86f), "wait 11", "screen"));
        Assert.Contains("sound cockpit-track", play.Run("wait 180"));
    }
}
