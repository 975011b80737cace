using System.Collections.Generic;
using Assets.Scripts;
using TMPro;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The prefabs and the scenes MainMenu and MainMap, built from placeholders: objects without
/// meshes, clips as named blanks with a length. Their serialized fields are set by name.
/// </summary>
public static class Scenes
{
    public const int EnemyLayer = 6;
    private static GameObject player, taskText, message, monster, iron, copper, airFilter, fuel;

    private static GameObject Make(string name, float x, float y, float z, Transform parent = null, bool active = true)
    {
        GameObject g = new GameObject(name);
        g.transform.SetParent(parent);
        g.transform.localPosition = new Vector3(x, y, z);
        g.SetActive(active);
        return g;
    }

    private static GameObject Solid(string name, float x, float y, float z, float size = 0.6f)
    {
        GameObject g = Make(name, x, y, z);
        g.AddComponent<BoxCollider>().size = new Vector3(size, size, size);
        return g;
    }

    private static AudioClip Clip(string name, float seconds) => AudioClip.Create(name, (int)(seconds * 100), 1, 100, false);

    private static Button Button(string name, Transform parent, GameObject target, string method)
    {
        return Make(name, 0, 0, 0, parent).AddComponent<Button>().Set("target", target).Set("method", method);
    }

    private static GameObject Item(string name, ItemType type) => Engine.Asset(() =>
    {
        GameObject g = Solid(name, 0, 0, 0, 0.5f);
        g.AddComponent<MaterialItem>().Set("itemType", type);
        return g;
    });

    public static void Build()
    {
        taskText = Engine.Asset(() => { GameObject g = Make("Task", 0, 0, 0); g.AddComponent<TMP_Text>(); return g; });
        message = Engine.Asset(() =>
        {
            GameObject g = Make("Message", 0, 0, 0);
            g.AddComponent<TMP_Text>();
            g.AddComponent<FadingOutText>();
            g.AddComponent<Animator>().AddEvent("SelfDestroy", 3);
            return g;
        });
        iron = Item("Iron", ItemType.Iron);
        copper = Item("Copper", ItemType.Copper);
        airFilter = Item("AirFilter", ItemType.AirFilter);
        fuel = Item("Fuel", ItemType.Fuel);
        monster = Engine.Asset(BuildMonster);
        player = Engine.Asset(BuildPlayer);
        Engine.AddScene("MainMenu", () =>
        {
            GameManager manager = BuildGameManager();
            GameObject menu = Make("Menu", 0, 0, 0);
            Button("Play", menu.transform, manager.gameObject, "LoadMainMap");
            Button("Exit", menu.transform, manager.gameObject, "Exit");
        });
        Engine.AddScene("MainMap", BuildMainMap);
    }

    private static GameManager BuildGameManager()
    {
        GameObject g = Make("GameManager", 0, 0, 0);
        GameObject screen = Make("LoadingScreen", 0, 0, 0, g.transform, false);
        Slider bar = Make("LoadingBar", 0, 0, 0, screen.transform).AddComponent<Slider>();
        return g.AddComponent<GameManager>().Set("loadingScreen", screen).Set("loadingScreenSlider", bar);
    }

    private static GameObject BuildMonster()
    {
        GameObject g = Make("Monster", 0, 0, 0);
        g.layer = EnemyLayer;
        g.AddComponent<CapsuleCollider>().center = new Vector3(0, 1, 0);
        Enemy enemy = g.AddComponent<Enemy>().Set("agent", g.GetComponent<NavMeshAgent>())
            .Set("viewDistance", 5f).Set("viewWidth", 0.5f).Set("visionStartOffset", 0.5f);
        foreach (string body in new[] { "e2", "e3", "e4", "e5" })
        {
            GameObject b = Make(body, 0, 0, 0, g.transform, false);
            b.AddComponent<Animator>().AddEvent("AttackEvent", 0.5f, "Attack");
            b.AddComponent<EnemyAttackAnimEvent>();
            enemy.Set(body, b);
        }
        return g;
    }

    private static GameObject BuildPlayer()
    {
        GameObject g = Make("Player", 0, 0, 0);
        g.AddComponent<Rigidbody>();
        CapsuleCollider body = g.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1, 0);
        AudioSource steps = g.AddComponent<AudioSource>().Set("loop", true);
        GameObject orientation = Make("Orientation", 0, 0, 0, g.transform);
        GameObject camera = Make("Camera", 0, 1.7f, 0, g.transform);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        GameObject taser = Make("HeldTaser", 0.3f, -0.3f, 0.5f, camera.transform);
        taser.AddComponent<Taser>().Set("shotLength", 10f).Set("enemyMask", (LayerMask)(1 << EnemyLayer))
            .Set("particles", new[] { taser.AddComponent<ParticleSystem>() });
        GameObject reparer = Make("HeldReparer", 0.3f, -0.3f, 0.5f, camera.transform);
        reparer.AddComponent<Reparer>();
        GameObject music = Make("Music", 0, 0, 0, camera.transform);
        music.AddComponent<BackgroundMusicPLayer>().Set("audioSource", music.AddComponent<AudioSource>())
            .Set("cockpitMusic", new List<AudioClip> { Clip("cockpit-track", 150) })
            .Set("outsideMusic", new List<AudioClip> { Clip("outside-track", 150) });
        AudioSource monologue = Make("Monologue", 0, 0, 0, camera.transform).AddComponent<AudioSource>();
        Transform ui = Make("UI", 0, 0, 0, g.transform).transform;
        Slider health = Make("HealthBar", 0, 0, 0, ui).AddComponent<Slider>().Set("maxValue", 100f);
        Slider stamina = Make("StaminaBar", 0, 0, 0, ui).AddComponent<Slider>();
        Slider progress = Make("TaskProgress", 0, 0, 0, ui, false).AddComponent<Slider>();
        GameObject death = Make("DeathScreen", 0, 0, 0, ui, false);
        Button("Restart", death.transform, g, "RestartDay");
        Button("MainMenu", death.transform, g, "LoadMainMenu");
        GameObject end = Make("EndScreen", 0, 0, 0, ui, false);
        GameObject endElements = Make("EndElements", 0, 0, 0, end.transform, false);
        Button("Exit", endElements.transform, g, "ExitGame");
        g.AddComponent<Player>().Set("Stamina", 3f).Set("bodyCollider", body).Set("camera", camera.transform)
            .Set("orientation", orientation.transform).Set("healthBar", health).Set("staminaBar", stamina)
            .Set("taser", taser.GetComponent<Taser>()).Set("reparer", reparer.GetComponent<Reparer>())
            .Set("deathScreen", death).Set("tasksUI", Make("Tasks", 0, 0, 0, ui).transform).Set("tasksTextPrefab", taskText)
            .Set("fadingText", message).Set("informationTextParent", Make("Information", 0, 0, 0, ui).transform)
            .Set("informationTextInteractionParent", Make("Hint", 0, 0, 0, ui).transform).Set("taskProgressBar", progress)
            .Set("audioSource", steps).Set("walkingAudioClip", Clip("steps-walk", 1)).Set("runningAudioClip", Clip("steps-run", 1))
            .Set("crouchAudioClip", Clip("steps-crouch", 1)).Set("explosion", Clip("explosion", 4))
            .Set("enemyLayer", (LayerMask)(1 << EnemyLayer)).Set("monologsAudioSOurce", monologue)
            .Set("firstTImeSeeingMonster", Clip("monologue-monster", 4)).Set("endMonolog", Clip("monologue-end", 10))
            .Set("endScreen", end).Set("endScreenElements", endElements);
        return g;
    }

    private static void BuildMainMap()
    {
        BuildGameManager();
        Transform info = Make("Information", 0, 0, 0, Make("HUD", 0, 0, 0).transform).transform;
        Make("PlayerSpawnDay1", 0, 0, 8).tag = "PlayerSpawnDay1";
        Make("PlayerSpawnCockpit", 0, 0, 20).tag = "PlayerSpawnCockpit";
        GameObject spawns = Make("ItemSpawns", 0, 1.5f, 8);
        spawns.tag = "itemSpawns";
        for (int i = 0; i < 8; i++)
        {
            float a = i * System.MathF.PI / 4;
            Make("ItemSpawn" + i, 2 * System.MathF.Sin(a), 0, 2 * System.MathF.Cos(a), spawns.transform);
        }
        Make("MonsterManager", 0, 0, 0).AddComponent<MonsterManager>().Set("monsterPrefab", monster)
            .Set("spawner", Make("MonsterSpawner", 30, 0, 40).transform).Set("numMonsters", 5).Set("period", 10f)
            .Set("chande", 1f).Set("dayFiveLength", 120f);
        GameObject manager = Make("GameplayManager", 0, 0, 0);
        AudioSource alarm = Make("Alarm", 0, 0, 0, manager.transform).AddComponent<AudioSource>().Set("loop", true).Set("clip", Clip("alarm", 2));
        AudioSource monologue = Make("Monologue", 0, 0, 0, manager.transform).AddComponent<AudioSource>();
        List<AudioClip> days = new List<AudioClip>();
        for (int day = 0; day < 5; day++) { days.Add(Clip("monologue-day" + day, 8)); }
        manager.AddComponent<GameplayManager>().Set("alarmAudioSource", alarm).Set("monologs", monologue)
            .Set("startDaymonologs", days).Set("playerPrefab", player).Set("airFilterPrefab", airFilter)
            .Set("fuelPrefab", fuel).Set("copperPrefab", copper).Set("ironPrefab", iron);

        Solid("TaserPickup", -2, 1.5f, 15).AddComponent<Taser>();
        Solid("ReparerPickup", 2, 1.5f, 15).AddComponent<Reparer>();
        float[][] blood = { new[] { 0, 9.7f }, new[] { 1.7f, 8 }, new[] { 0, 6.3f }, new[] { -1.7f, 8 }, new[] { 1.2f, 9.2f } };
        foreach (float[] p in blood)
        {
            GameObject puddle = Make("Blood", p[0], 0.05f, p[1]);
            puddle.AddComponent<BoxCollider>().size = new Vector3(0.8f, 0.1f, 0.8f);
            puddle.AddComponent<Blood>();
        }
        GameObject panel = Solid("AlarmPanel", 0, 1.5f, 5);
        GameObject alarmSign = Make("AlarmSign", 0, 0.5f, 0, panel.transform);
        GameObject okSign = Make("OkSign", 0, 0.5f, 0, panel.transform);
        alarmSign.AddComponent<Light>();
        okSign.AddComponent<Light>();
        panel.AddComponent<TurnOffAlarm>().Set("alarm", alarmSign).Set("ok", okSign);

        Solid("Bed", -3, 1.5f, 20).AddComponent<Bed>().Set("fadingText", message).Set("informationTextParent", info);
        GameObject sprinkler = Solid("WateringSwitch", 0, 1.5f, 23);
        TMP_Text timer = Make("Timer", 0, 0.5f, 0, sprinkler.transform).AddComponent<TMP_Text>();
        sprinkler.AddComponent<WateringSwitch>().Set("timerText", timer).Set("fadingText", message).Set("informationTextParent", info);
        Solid("AirPurifier", 0, 1.5f, 17).AddComponent<AirPurifier>();
        Solid("Storage", -2, 1.5f, 22).AddComponent<Storage>();
        Solid("GasTank", 2, 1.5f, 22).AddComponent<GasTank>();
        GameObject tankRepair = Solid("GasTankRepair", 2, 1.5f, 18);
        tankRepair.AddComponent<RepareGasTank>();
        tankRepair.AddComponent<GasTankBreakable>();
        GameObject electricity = Solid("ElectricBox", 3, 1.5f, 20);
        electricity.AddComponent<Elecricity>();
        electricity.AddComponent<EletricBreakable>();

        GameObject cockpit = Make("Cockpit", 0, 0, 19);
        BoxCollider area = cockpit.AddComponent<BoxCollider>();
        area.center = new Vector3(0, 2, 0);
        area.size = new Vector3(12, 4, 10);
        area.isTrigger = true;
        cockpit.AddComponent<MusicSwitcher>();
        GameObject lamp = Make("FlickeringLamp", -1, 3, 26);
        lamp.AddComponent<Light>();
        lamp.AddComponent<BlinkinkLight>().Set("day", 1);
        Solid("Day1Crate", 1, 1.5f, 26).AddComponent<DestroyIfNotYourDay>().Set("dayEnabled", 1);
        Make("Sky", 0, 0, 0).AddComponent<SkyboxRotation>();
    }
}
