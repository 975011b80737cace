/*
 * A singleton that spawns monsters at a spawner with the day's model and speed, and forwards
 * sounds to monsters in range. On day 4 it runs the survival timer. Every period seconds it may,
 * with probability chande, enable a random breakable and send a random monster to hit it. After
 * dayFiveLength seconds it completes the SurviveTask once that task is the player's last one.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class MonsterManager : MonoBehaviour
{
    [SerializeField]
    private GameObject monsterPrefab;
    [SerializeField]
    private Transform spawner;
    [SerializeField]
    private int numMonsters = 5;
    private List<GameObject> monsters = new List<GameObject>();
    [SerializeField]
    private float period = 10f;
    [SerializeField]
    private float chande = 1f;
    [SerializeField]
    private float currentTime;
    [SerializeField]
    private float dayFiveLength = 120f;
    [SerializeField]
    private float dayLenTImer;
    /// <summary>
    /// Gathered in Start by the "Breacable" tag that BreakableI sets in Awake; an enabled
    /// BreakableI marks one that has already been targeted.
    /// </summary>
    private List<BreakableI> breakableIs = new List<BreakableI>();

    private bool dayFiveDone= false;

    public static MonsterManager Instance { get; private set; }

    private void Awake()
    {
        if (Instance != null && Instance != this)
        {
            Destroy(this);
            return;
        }
        Instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        var breakableIsGo = GameObject.FindGameObjectsWithTag("Breacable");
        foreach(var breackGo in breakableIsGo)
        {
            Debug.Log(breackGo.name);
            breakableIs.Add(breackGo.GetComponent<BreakableI>());
        }
        currentTime = period;
        dayLenTImer = dayFiveLength;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameplayManager.Instance.day == 4)
        {
            if (!dayFiveDone)
            {
                currentTime -= Time.deltaTime;
                dayLenTImer -= Time.deltaTime;
                if (currentTime <= 0)
                {
                    // With chande 1, every tick attempts a break; with 0.25, roughly one tick in
                    // four does.
                    if (Random.Range(0f, 1f) <= chande)
                    {
                        Debug.Log("CHANCE");
                        var breakbleI = breakableIs[Random.Range(0, breakableIs.Count)];
                        // Picking an already enabled breakable uses up that tick rather than
                        // retrying.
                        if (!breakbleI.enabled)
                        {
                            Debug.Log("CHANCE true");
                            breakbleI.enabled = true;
                            monsters[Random.Range(0, monsters.Count)].GetComponent<Enemy>().SpecialTask(breakbleI.gameObject);
                        }
                    }

                    currentTime = period;
                }
            }

            if(dayLenTImer <= 0f)
            {
                dayFiveDone = true;
            }
            // Checked every frame after the timer ends, so the survival task completes as soon as
            // any other tasks, such as a gas tank repair, are done.
            if(dayFiveDone && GameplayManager.Instance.Player.Tasks.Count == 1)
            {
                GameplayManager.Instance.Player.Tasks.Find(c => c is SurviveTask).UpdateQUest();
            }
        }
    }
    public void Initiate(int day, int num)
    {
        for (int i = 0; i < num; i++)
        {
            // Every monster starts at the same spawner transform.
            GameObject monster = Instantiate(monsterPrefab, spawner.position, spawner.rotation);
            monster.GetComponent<Enemy>().Init(day);
            switch(day)
            {
                case 1:
                    // Day 1 monsters move at speed 2 and days 2 to 4 at speed 3; other days keep
                    // the prefab speed.
                    monster.GetComponent<NavMeshAgent>().speed = 2;
                    break;
                case 2:
                    monster.GetComponent<NavMeshAgent>().speed = 3;
                    break;
                case 3:
                    monster.GetComponent<NavMeshAgent>().speed = 3;
                    break;
                case 4:
                    monster.GetComponent<NavMeshAgent>().speed = 3;
                    break;
            }
            monsters.Add(monster);
        }
    }

    public void BrodcastSoundToMonsters(Sound sound)
    {
        foreach (var m in monsters)
        {
            // Only monsters within sound.range of the source hear it; for example, a range of 10
            // reaches a monster 8 units away but not one at 12.
            if(Vector3.Distance(m.transform.position, sound.source.transform.position) <= sound.range)
            {
                m.GetComponent<Enemy>().HeardSomething(sound);
            }
        }
    }
}
