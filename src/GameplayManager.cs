/*
 * A persistent singleton that runs the day cycle. Each day, InitializeDay finds spawn points in
 * the loaded MainMap, spawns the player with the carried-over inventory and tools, and assigns
 * that day's tasks. From day 1 it also starts monsters and scatters random items, and every day it
 * plays that day's monologue. NextDay saves the player's materials and tools, advances day,
 * reloads the map and reinitialises once loading ends; RestartDay reloads without saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameplayManager : MonoBehaviour
{
    [field: SerializeField]
    public int day { get; private set; }
    [SerializeField]
    private AudioSource alarmAudioSource;
    [SerializeField]
    private AudioSource monologs;
    [SerializeField]
    private List<AudioClip> startDaymonologs = new List<AudioClip>();
    [SerializeField]
    private GameObject playerPrefab;
    public Player Player { get; private set; }
    private Transform playerSpawn;
    /// <summary>
    /// Materials handed to each newly spawned player; NextDay refreshes it from the player before
    /// reloading.
    /// </summary>
    private Dictionary<ItemType, int> startInv = new Dictionary<ItemType, int>();
    private bool hasTaser;
    private bool hasReparer;

    [SerializeField]
    private GameObject airFilterPrefab;
    [SerializeField]
    private GameObject fuelPrefab;
    [SerializeField]
    private GameObject copperPrefab;
    [SerializeField]
    private GameObject ironPrefab;
    /// <summary>
    /// The pool for random map items, filled in Awake from the four prefabs, so each random pick is
    /// equally likely among them.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();
    [SerializeField]
    private GameObject itemSpawnsParent;
    [SerializeField]
    private int numItemsOnMap = 5;

    public static GameplayManager Instance { get; private set; }
    public bool IsAlarm { get => alarmAudioSource.isPlaying; }

    private void Awake()
    {
        if(Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        items.Add(airFilterPrefab);
        items.Add(fuelPrefab);
        items.Add(copperPrefab);
        items.Add(ironPrefab);
        // InitializeDay runs from Awake, so objects tagged itemSpawns and the spawn tags must
        // already exist when this manager wakes.
        InitializeDay();
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void InitializeDay()
    {
        // Looked up again every day because reloading MainMap replaces the previous spawn objects.
        itemSpawnsParent = GameObject.FindGameObjectWithTag("itemSpawns");

        List<Transform> itemSpawns = new List<Transform>();
        foreach (Transform t in itemSpawnsParent.transform)
        {
            itemSpawns.Add(t);
        }
        switch (day)
        {
            case 0:
                // The alarm starts before the check at the end, so day 0 also gets a
                // TurnOffAlarmTask.
                StartAlarm();
                SpawnPlayer("PlayerSpawnDay1");
                Player.AsignTask(new PiskupTaserAndReparerTask(), false);
                Player.AsignTask(new CleanBloodTask(5), false);
                Player.SpawnPlayerInformation("You can interact with thinks using key E", true);
                break;
            case 1:
                MonsterManager.Instance.Initiate(day, 2);
                SpawnPlayer("PlayerSpawnCockpit");
                Player.AsignTask(new WateringPlantsTask(), false);
                Player.SpawnPlayerInformation("Using key 1 you can equip taser. Using key 2 you can equip reparer", true);
                break;
            case 2:
                MonsterManager.Instance.Initiate(day, 3);
                SpawnPlayer("PlayerSpawnCockpit");
                Player.AsignTask(new ChangeAirFilterTask(), false);
                Transform t1 = itemSpawns[UnityEngine.Random.Range(0, itemSpawns.Count)];
                // The day's needed item goes to a random spawn point with a Rigidbody whose
                // rotation is frozen, so it keeps its spawn rotation.
                Instantiate(airFilterPrefab, t1.position, t1.rotation).AddComponent<Rigidbody>().freezeRotation = true;
                itemSpawns.Remove(t1);
                Player.SpawnPlayerInformation("If you cannot find item you need on the ground, meybey storage will help", true);
                break;
            case 3:
                MonsterManager.Instance.Initiate(day, 3);
                SpawnPlayer("PlayerSpawnCockpit");
                Player.AsignTask(new FillUpGasTankTask(), false);
                Transform t2 = itemSpawns[UnityEngine.Random.Range(0, itemSpawns.Count)];
                Instantiate(fuelPrefab, t2.position, t2.rotation).AddComponent<Rigidbody>().freezeRotation = true;
                itemSpawns.Remove(t2);
                break;
            case 4:
                MonsterManager.Instance.Initiate(day, 4);
                SpawnPlayer("PlayerSpawnCockpit");
                Player.AsignTask(new SurviveTask(), false);
                break;
        }
        // Each pick removes its spawn point. With numItemsOnMap 5, days 2 and 3 use six points and
        // days 1 and 4 use five, so the itemSpawns parent needs at least that many children.
        if(day != 0)
        {
            for (int i = 0; i < numItemsOnMap; i++)
            {
                Transform t1 = itemSpawns[UnityEngine.Random.Range(0, itemSpawns.Count)];
                Instantiate(items[UnityEngine.Random.Range(0, items.Count)], t1.position, t1.rotation).AddComponent<Rigidbody>().freezeRotation = true;
                itemSpawns.Remove(t1);
            }
        }
        monologs.clip = startDaymonologs[day];
        monologs.Play();
        if (alarmAudioSource.isPlaying)
        {
            Player.AsignTask(new TurnOffAlarmTask(), true);
        }
    }

    /// <summary>
    /// The spawn is found by tag in the current scene, and the saved materials and tool flags are
    /// applied to the new instance.
    /// </summary>
    private void SpawnPlayer(string tag)
    {
        playerSpawn = GameObject.FindGameObjectWithTag(tag)?.transform;
        GameObject spawnedPlayer = Instantiate(playerPrefab, playerSpawn.position, playerSpawn.rotation);
        this.Player = spawnedPlayer.GetComponent<Player>();
        this.Player.SetMaterials(startInv);
        this.Player.SetHasTaser(hasTaser);
        this.Player.SetHasReparer(hasReparer);
    }

    public void NextDay()
    {
        day++;
        // Saved before RestartDay destroys the player, so they reach the next day's spawn.
        this.startInv = this.Player.GetMaterialsCopy();
        this.hasReparer = this.Player.GetHasReparer();
        this.hasTaser = this.Player.GetHasTaser();
        RestartDay();
    }
    /// <summary>
    /// Reloads MainMap and reruns InitializeDay for the current day, restoring the last saved
    /// inventory rather than what the player had at that moment.
    /// </summary>
    public void RestartDay()
    {
        Debug.Log("Restarting day");
        Destroy(this.Player.gameObject);
        StartCoroutine(GameManager.Instance.LoadSceeneAsync("MainMap", () =>
        {
            InitializeDay();
        }));
    }
    public void DestroyGameplayManager()
    {
        Instance = null;
        Destroy(this.gameObject); 
    }
    

    public void StartAlarm()
    {
        alarmAudioSource.Play();
    }

    public void StopAlarm()
    {
        alarmAudioSource.Stop();
        Player.TasksOPtional.Find(t =>  t is TurnOffAlarmTask)?.UpdateQUest();
    }
}
