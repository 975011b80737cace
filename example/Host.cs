using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

/// <summary>
/// Unity's own part: builds the prefabs and the two scenes, loads MainMenu, and plays typed
/// commands (press, release, look, wait, click, screen) on the engine stand-in.
/// </summary>
public static class Host
{
    private static readonly string[] Keys = { "e", "w", "a", "s", "d", "leftShift", "c", "1", "2", "leftButton" };

    public static void Main(string[] args)
    {
        int seed = args.Length == 2 && args[0] == "--seed" ? int.Parse(args[1]) : 1;
        Start(seed);
        string line;
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
        {
            Run(line);
        }
    }

    public static void Start(int seed)
    {
        Engine.Reset();
        UnityEngine.Random.InitState(seed);
        RenderSettings.skybox = new Material("Sky");
        Scenes.Build();
        Engine.LoadScene("MainMenu");
    }

    public static void Run(string line)
    {
        string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) { return; }
        bool Number(int i, out float value) => float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        switch (w[0])
        {
            case "press" when w.Length == 2 && Keys.Contains(w[1]):
            case "release" when w.Length == 2 && Keys.Contains(w[1]):
                InputAction.Set(w[1], w[0] == "press");
                break;
            case "look" when w.Length == 3 && Number(1, out float dx) && Number(2, out float dy):
                InputAction.MoveMouse(new Vector2(dx, dy));
                break;
            case "wait" when w.Length == 2 && Number(1, out float seconds):
                for (int i = (int)Math.Round(seconds / Time.fixedDeltaTime); i > 0 && !Engine.Quitting; i--) { Engine.Frame(); }
                break;
            case "click" when w.Length == 2:
                Button button = Shown<Button>().FirstOrDefault(b => b.name == w[1]);
                if (button == null) { Console.WriteLine($"no button {w[1]} on screen"); } else { button.Click(); }
                break;
            case "screen":
                Screen();
                break;
            default:
                Console.WriteLine($"unknown command: {line.Trim()}");
                break;
        }
    }

    private static T[] Shown<T>() => Engine.Objects.Select(g => g.GetComponent<T>()).Where(c => c != null).ToArray();

    private static GameObject Shown(string name) => Engine.Objects.FirstOrDefault(g => g.name == name);

    private static void Screen()
    {
        Console.WriteLine($"scene {Engine.SceneName}" + (GameplayManager.Instance != null ? $", day {GameplayManager.Instance.day}" : ""));
        foreach (string bar in new[] { "HealthBar", "StaminaBar", "TaskProgress", "LoadingBar" })
        {
            Slider slider = Shown(bar)?.GetComponent<Slider>();
            if (slider != null) { Console.WriteLine($"bar {bar}: {slider.value:0.##}"); }
        }
        foreach (string open in new[] { "LoadingScreen", "DeathScreen", "EndScreen", "EndElements" }.Where(s => Shown(s) != null))
        {
            Console.WriteLine($"open {open}");
        }
        foreach (string held in new[] { "HeldTaser", "HeldReparer" }.Where(s => Shown(s) != null))
        {
            Console.WriteLine($"holding {held}");
        }
        foreach (TMP_Text text in Shown<TMP_Text>().Where(t => t.text != ""))
        {
            Console.WriteLine($"shows {text.name}: {text.text}");
        }
        foreach (string clip in Shown<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).Distinct())
        {
            Console.WriteLine($"playing {clip}");
        }
        Console.WriteLine($"cursor {(Cursor.visible ? "free" : "locked")}");
        Console.WriteLine($"sky rotation {RenderSettings.skybox?.GetFloat("_Rotation"):0.#}");
        Camera camera = Camera.main;
        if (camera == null) { return; }
        Vector3 eye = camera.transform.position, look = camera.transform.forward;
        float Yaw(Vector3 v) => MathF.Atan2(v.x, v.z) * 180 / MathF.PI;
        float Bearing(Vector3 to) => (Yaw(to) - Yaw(look) + 540) % 360 - 180;
        Console.WriteLine($"player at {camera.transform.parent.position}, facing {MathF.Round(Yaw(look)) + 0f}, pitch {MathF.Round(-MathF.Asin(look.y) * 180 / MathF.PI) + 0f}");
        if (Physics.Raycast(eye, look, out RaycastHit hit, 100, ~0, QueryTriggerInteraction.Collide))
        {
            Console.WriteLine($"aim {hit.collider.name} at {hit.distance:0.0} m");
        }
        foreach (GameObject g in Engine.Objects.Where(g => g.GetComponentInParent<Player>() == null && (g.GetComponent<Collider>() != null || g.GetComponent<Light>() != null)))
        {
            Vector3 to = g.transform.position - eye;
            Light light = g.GetComponent<Light>();
            if (to.magnitude <= 20 && Math.Abs(Bearing(to)) <= 60)
            {
                Console.WriteLine($"see {g.name} at {to.magnitude:0.0} m, bearing {MathF.Round(Bearing(to)) + 0f}" + (light != null ? $", light {light.intensity:0.##}" : ""));
            }
        }
    }

    /// <summary>Sets a serialized field (or a property) by name, as a scene file would.</summary>
    public static T Set<T>(this T target, string member, object value)
    {
        const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(member, all) ?? t.GetField($"<{member}>k__BackingField", all);
            PropertyInfo p = f == null ? t.GetProperty(member, all | BindingFlags.DeclaredOnly) : null;
            if (f != null) { f.SetValue(target, value); return target; }
            if (p != null && p.CanWrite) { p.SetValue(target, value); return target; }
        }
        throw new MissingMemberException(target.GetType().Name, member);
    }
}
