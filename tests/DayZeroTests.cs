/*
 * Drives the game through Play's typed commands, from the menu through day 0, and checks what the
 * printed screen dumps and sounds show: spawn points and tasks per day, movement speeds and
 * stamina, hold-to-interact progress, the day-0 tasks, the bed check, tool equipping, the material
 * inventory, sky and lamp scenery, and message fades. Each test starts from a new Play, which
 * restarts the host with seed 1. Positions, bars and texts are read back from the printed output,
 * so the assertions depend on exact wording and on the spawn heading that Play's scripted turns
 * assume.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The menu, day 0, moving and interacting, sleeping, and what each day shows.</summary>
public class DayZeroTests
{
    /// <summary>
    /// Pulls x and z out of the first "player at (x, y, z)" line and drops y, so "player at (0.00,
    /// 0.00, 8.00)" gives (0, 0, 8); walking forward from spawn changes z, which the movement
    /// checks compare.
    /// </summary>
    private static Vector3 At(string screen)
    {
        Match m = Regex.Match(screen, @"player at \(([-\d.]+), [-\d.]+, ([-\d.]+)\)");
        return new Vector3(float.Parse(m.Groups[1].Value), 0, float.Parse(m.Groups[2].Value));
    }

    [Fact]
    public void MenuPlayShowsLoadingThenDayZeroAndExitQuits()
    {
        Play play = new Play();
        // Play opens the loading screen at once; after one second of game time the day-0 map has
        // replaced it.
        Assert.Contains("open LoadingScreen", play.Run("click Play", "screen"));
        string day0 = play.Run("wait 1", "screen");
        Assert.Contains("scene MainMap, day 0", day0);
        Assert.DoesNotContain("open LoadingScreen", day0);

        // A second Play restarts the host, so Exit is tried from a fresh menu.
        Play exit = new Play();
        exit.Run("click Exit");
        Assert.True(exit.Quit);
    }

    [Fact]
    public void EachDayStartsWithItsSpawnTasksMonstersAndItems()
    {
        Play play = new Play();
        string day0 = play.Run("click Play", "wait 1", "screen");
        // Day 0 spawns at z 8 with the alarm sounding and three tasks listed; five Blood objects
        // back the cleaning task.
        Assert.Contains("player at (0.00, 0.00, 8.00)", day0);
        Assert.Contains("playing alarm", day0);
        Assert.Contains("sound monologue-day0", day0);
        Assert.Contains("shows Task(Clone): Take taser and reparer from cockpit", day0);
        Assert.Contains("shows Task(Clone): Cleaned blod puddles: 0/5", day0);
        Assert.Contains("shows Task(Clone): Turn off alarm (optional)", day0);
        Assert.Contains("You can interact with thinks using key E", day0);
        Assert.Equal(5, Play.Count("Blood"));
        // Per-day expectations, indexed by day - 1: task text, hint message, key item spawned for
        // that day's task, and monster count.
        string[] tasks = { "Go and switch on the sprinkler system for the plants.", "Change the filter in the air purifier", "Fill the tank with fuel", "Repare all damages and survive etc 2 min" };
        string[] hints = { "Using key 1 you can equip taser", "meybey storage will help", "", "" };
        string[] keyItems = { null, "AirFilter(Clone)", "Fuel(Clone)", null };
        int[] monsters = { 2, 3, 3, 4 };
        for (int day = 1; day <= 4; day++)
        {
            // PlayDay plays the previous day to the bed and ends with a screen dump, so its output
            // shows the start of this day; every later day spawns at z 20.
            string start = play.PlayDay(day - 1);
            Assert.Contains("player at (0.00, 0.00, 20.00)", start);
            Assert.Contains($"sound monologue-day{day}", start);
            Assert.Contains("text Task(Clone): " + tasks[day - 1], start);
            Assert.Contains(hints[day - 1], start);
            Assert.Equal(monsters[day - 1], Play.Count("Monster(Clone)"));
            Assert.Equal(0, Play.Count("Blood"));
            int items = Engine.Objects.Count(g => g.GetComponent<MaterialItem>() != null);
            // Five material items lie on each later day, plus one when the day needs a key item;
            // day 2, for example, expects 6 with an AirFilter(Clone) among them.
            Assert.Equal(keyItems[day - 1] == null ? 5 : 6, items);
            Assert.True(keyItems[day - 1] == null || Play.Count(keyItems[day - 1]) > 0);
        }
    }

    [Fact]
    public void WalkSprintCrouchAndLookKeepTheirLimits()
    {
        Play play = new Play();
        play.Run("click Play", "wait 1");
        Vector3 start = At(play.Run("screen"));
        // Walking 2 s covers 2.2 to 2.4 m, about 1.15 m/s.
        string walk = play.Run("press w", "wait 2", "release w", "screen");
        Vector3 walked = At(walk);
        Assert.InRange(walked.z - start.z, 2.2f, 2.4f);
        Assert.Contains("sound steps-walk", walk);

        // The screen is taken before releasing, so it shows exactly one second of sprint: 2.6 to
        // 3.2 m and stamina at 0.67, a third drained per second; one idle second later it has
        // climbed back to 0.83.
        string sprint = play.Run("press leftShift", "press w", "wait 1", "screen", "release w", "release leftShift");
        Assert.InRange(At(sprint).z - walked.z, 2.6f, 3.2f);
        Assert.Contains("sound steps-run", sprint);
        Assert.Contains("bar StaminaBar: 0.67", sprint);
        Assert.Contains("bar StaminaBar: 0.83", play.Run("wait 1", "screen"));

        // Crouching moves 0.5 to 0.61 m in 2 s, about a quarter of walking speed; with crouch and
        // sprint both held, no running steps sound.
        string crouch = play.Run("press c", "press w", "wait 2", "release w", "release c", "screen");
        Assert.InRange(At(crouch).z - At(sprint).z, 0.5f, 0.61f);
        Assert.Contains("sound steps-crouch", crouch);
        string both = play.Run("press leftShift", "press c", "press w", "wait 1", "release w", "release c", "release leftShift");
        Assert.DoesNotContain("sound steps-run", both);

        // Look input counts half degrees, so 45 turns to facing 90; "-0" is replaced because a
        // zero float can print with a sign. A pitch input of -100 shows pitch 90, the vertical
        // limit.
        Assert.Contains("facing 90, pitch 0", play.Run("look 45 0", "screen").Replace("-0", "0"));
        Assert.Contains("pitch 90", play.Run("look 0 -100", "screen"));
    }

    [Fact]
    public void StaminaEmptiedBlocksSprintUntilFull()
    {
        Play play = new Play();
        // Sprinting 3.5 s at a third per second empties the bar, which then reads some value below
        // 1.
        play.Run("click Play", "wait 1", "press leftShift", "press w", "wait 3.5", "release leftShift");
        Assert.Contains("bar StaminaBar: 0.", play.Run("screen"));
        // With stamina spent, holding shift moves only 1.1 to 1.21 m in a second, plain walking
        // speed.
        Vector3 before = At(play.Run("press leftShift", "wait 0.1", "screen"));
        Assert.InRange(At(play.Run("wait 1", "screen")).z - before.z, 1.1f, 1.21f);
        // Resting 6.5 s at about 0.16 per second refills the bar, after which a sprinting second
        // covers 3.1 to 3.21 m.
        play.Run("release leftShift", "release w", "wait 6.5");
        before = At(play.Run("press leftShift", "press w", "wait 1", "screen"));
        Assert.InRange(At(play.Run("wait 1", "screen")).z - before.z, 3.1f, 3.21f);
    }

    [Fact]
    public void HoldShowsProgressAndReleaseOrLookingAwayCancels()
    {
        Play play = new Play();
        // Looking down 22.5 aims at the first puddle from spawn; two seconds of the 5 s hold show
        // progress 0.4.
        play.Run("click Play", "wait 1", "look 0 -22.5");
        Assert.Contains("bar TaskProgress: 0.4", play.Run("press e", "wait 2", "screen"));
        // Releasing early hides the bar, and the puddle count stays at 0 even after waiting past
        // the full hold time.
        string released = play.Run("release e", "wait 5", "screen");
        Assert.DoesNotContain("TaskProgress", released);
        Assert.DoesNotContain("blod puddles: 1/5", released);

        Assert.Contains("TaskProgress", play.Run("press e", "wait 2", "screen"));
        // Looking away mid-hold cancels the same way while E is still pressed.
        string lookedAway = play.Run("look 0 22.5", "wait 5", "screen");
        Assert.DoesNotContain("TaskProgress", lookedAway);
        Assert.DoesNotContain("blod puddles: 1/5", lookedAway);

        // Looking back and releasing first lets Hold begin a fresh press; 5.1 s finishes the first
        // puddle.
        string held = play.Run("look 0 -22.5", "wait 0.1", "release e", Play.Hold("e", 5.1f));
        Assert.Contains("blod puddles: 1/5", held);
    }

    [Fact]
    public void PickingUpTaserAndReparerCompletesTheirTask()
    {
        Play play = new Play();
        // Walking 5.86 s from spawn reaches the cockpit; the taser lies 90 degrees left of the
        // spawn heading and the reparer 90 degrees right.
        play.Run("click Play", "wait 1", Play.Walk(5.86f), "look -45 0");
        string taser = play.Run(Play.Tap("e"), "screen");
        // Taking only the taser removes it from view but leaves the task open.
        Assert.DoesNotContain("see TaserPickup", taser);
        Assert.DoesNotContain("Task completed", taser);
        string reparer = play.Run("look 90 0", Play.Tap("e"), "screen");
        Assert.DoesNotContain("see ReparerPickup", reparer);
        Assert.Contains("text Message(Clone): Task completed", reparer);
        // Only the text from the screen dump's scene line on is checked, so the current task list
        // is tested rather than anything printed earlier in the run.
        Assert.DoesNotContain("Take taser and reparer", reparer.Substring(reparer.IndexOf("scene")));
        Assert.Contains("holding HeldTaser", play.Run(Play.Tap("1"), "screen"));
    }

    [Fact]
    public void CleaningFivePuddlesCountsUpAndCompletes()
    {
        Play play = new Play();
        play.Run("click Play", "wait 1");
        // The first ten DayZero steps are the five turn-and-hold pairs on the puddles, so the
        // count steps from 1/5 to 5/5 and every Blood object is gone.
        string said = play.Run(Play.DayZero.Take(10).ToArray());
        for (int n = 1; n <= 5; n++) { Assert.Contains($"text Task(Clone): Cleaned blod puddles: {n}/5", said); }
        Assert.Contains("Task completed", said);
        Assert.Equal(0, Play.Count("Blood"));
    }

    [Fact]
    public void TurningOffTheAlarmStopsItAndShowsOk()
    {
        Play play = new Play();
        // From spawn the alarm panel is 90 degrees right; one tap silences it and swaps the alarm
        // sign for the OK sign.
        string said = play.Run("click Play", "wait 1", "look 90 0", Play.Tap("e"), "screen");
        Assert.DoesNotContain("playing alarm", said);
        Assert.Contains("see OkSign", said);
        Assert.DoesNotContain("see AlarmSign", said);
        Assert.Contains("Task completed", said);
        Assert.DoesNotContain("Turn off alarm", said.Substring(said.IndexOf("scene")));
    }

    [Fact]
    public void BedRefusesWhileRequiredTasksAreOpenButNotForTheOptionalOne()
    {
        Play play = new Play();
        // Walking 10 s and turning 90 degrees left faces the bed; tapping E while day-0 tasks are
        // open is refused.
        play.Run("click Play", "wait 1", Play.Walk(10), "look -45 0");
        Assert.Contains("You cannot go to sleep, you need to finish your tasks", play.Run(Play.Tap("e")));

        play = new Play();
        play.Run("click Play", "wait 1");
        List<string> withAlarmOn = Play.DayZero.ToList();
        // Removes DayZero's alarm steps (turn -45, tap, turn 90) and inserts one turn of 45, so
        // the net heading is unchanged (-45 + 90 = 45) and the rest of the script still lines up,
        // with the alarm left on.
        withAlarmOn.RemoveRange(11, 3);
        withAlarmOn.Insert(11, "look 45 0");
        // Reaching day 1 shows the optional task does not block the bed; both tools carry over,
        // and tapping 2 leaves the reparer in hand.
        string said = play.Run(withAlarmOn.ToArray()) + play.Run("screen", Play.Tap("1"), Play.Tap("2"), "screen");
        Assert.Contains("scene MainMap, day 1", said);
        Assert.Contains("holding HeldReparer", said);
    }

    [Fact]
    public void EquippingShowsOneToolAtATime()
    {
        Play play = new Play();
        // Before the tools are taken, keys 1 and 2 equip nothing.
        Assert.DoesNotContain("holding", play.Run("click Play", "wait 1", Play.Tap("1"), Play.Tap("2"), "screen"));
        play.PlayDay(0);
        string taser = play.Run(Play.Tap("1"), "screen");
        Assert.Contains("holding HeldTaser", taser);
        string reparer = play.Run(Play.Tap("2"), "screen");
        Assert.Contains("holding HeldReparer", reparer);
        // Equipping one tool puts the other away, and tapping the held tool's key again empties
        // the hands.
        Assert.DoesNotContain("holding HeldTaser", reparer);
        Assert.DoesNotContain("holding", play.Run(Play.Tap("2"), "screen"));
    }

    [Fact]
    public void MaterialsAreCheckedAndSpentByCount()
    {
        Play play = new Play();
        play.Run("click Play", "wait 1");
        // With no iron, both the check and the spend fail; after one is added, a request for two
        // fails without spending, a request for one passes, and the check then fails because that
        // single iron is used up.
        Player player = Play.Player;
        Assert.False(player.CheckForMaterial(ItemType.Iron));
        Assert.False(player.GetMaterial(ItemType.Iron));
        player.AddMaterial(ItemType.Iron);
        Assert.False(player.GetMaterial(ItemType.Iron, 2));
        Assert.True(player.CheckForMaterial(ItemType.Iron));
        Assert.True(player.GetMaterial(ItemType.Iron));
        Assert.False(player.CheckForMaterial(ItemType.Iron));
        // The messages raised by these calls appear on screen after a short wait.
        string said = play.Run("wait 0.1", "screen");
        Assert.Contains("You don't have any Iron. You need 1", said);
        Assert.Contains("You have 1/2 of Iron", said);
        Assert.Contains("You are now out of Iron", said);
    }

    [Fact]
    public void PickingUpAnItemAddsItToTheInventory()
    {
        // From the day-1 spawn the player walks 90 degrees right, then turns in 45-degree steps,
        // at most eight for a full circle, until the crosshair rests on a material.
        Play play = new Play().ToDay(1);
        play.Run("look 90 0", Play.Walk(10));
        string aim = "";
        for (int turn = 0; turn < 8 && !Regex.IsMatch(aim, @"aim (Iron|Copper|AirFilter|Fuel)\(Clone\)"); turn++)
        {
            aim = play.Run("look 22.5 0", "screen");
        }
        // The aimed name maps directly onto ItemType; GetValueOrDefault gives 0 when none of that
        // type was held yet.
        string item = Regex.Match(aim, @"aim (\w+)\(Clone\)").Groups[1].Value;
        ItemType type = System.Enum.Parse<ItemType>(item);
        int before = Play.Player.GetMaterialsCopy().GetValueOrDefault(type);
        Assert.Contains("Picked up " + item, play.Run(Play.Tap("e")));
        Assert.Equal(before + 1, Play.Player.GetMaterialsCopy()[type]);
        // After pickup the item no longer shows as aimed at a distance starting with "1.", so the
        // nearby object was removed.
        Assert.DoesNotContain($"aim {item}(Clone) at 1.", play.Run("screen"));
    }

    [Fact]
    public void SkyTurnsOnACopyAndDayBoundSceneryKeepsToItsDay()
    {
        Play play = new Play();
        // The skybox asset is kept to show the game rotates a copy: the asset's _Rotation stays 0
        // while the active skybox's passes 1.
        Material asset = RenderSettings.skybox;
        string day0 = play.Run("click Play", "wait 1", "look 0 -10", "screen", "wait 0.5", "screen", "wait 0.5", "screen");
        Assert.DoesNotContain("Day1Crate", day0);
        // Three screens half a second apart each list a lit FlickeringLamp on day 0, and Day1Crate
        // is absent.
        Assert.Equal(3, Regex.Matches(day0, "FlickeringLamp.*light 1\n").Count);
        Assert.NotSame(asset, RenderSettings.skybox);
        Assert.Equal(0, asset.GetFloat("_Rotation"));
        Assert.True(RenderSettings.skybox.GetFloat("_Rotation") > 1);

        // Undoes the downward look so DayZero's turns start from the spawn heading.
        play.Run("look 0 10");
        play.PlayDay(0);
        string day1 = play.Run("look 0 -10", "screen", "wait 0.5", "screen", "wait 0.5", "screen", "wait 0.5", "screen");
        // On day 1 the crate appears, and across four screens the lamps show both off and on.
        Assert.Contains("see Day1Crate", day1);
        Assert.Contains("light 0\n", day1);
        Assert.Contains("light 1\n", day1);
    }

    [Fact]
    public void MessagesRemoveThemselvesWhenTheirFadeEnds()
    {
        Play play = new Play();
        // The interact hint appears as a message at day start and is gone 2.5 s later.
        Assert.Contains("shows Message(Clone): You can interact", play.Run("click Play", "wait 1", "screen"));
        Assert.DoesNotContain("shows Message(Clone)", play.Run("wait 2.5", "screen"));
    }
}
