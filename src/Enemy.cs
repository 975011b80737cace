/*
 * A NavMesh monster. Once Init enables the day's body, it scans a capsule ahead for a Player,
 * chases it, and starts an attack animation within stopping distance; the damage lands later from
 * the animation event. Without a target it roams to random NavMesh points or heads toward sounds
 * it hears. Stun freezes the agent for timeInStun seconds, and SpecialTask sends it to hit a
 * breakable object, overriding sensing until that object is reached.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Linq;

[RequireComponent(typeof(NavMeshAgent))]
public class Enemy : MonoBehaviour, IDamagable
{
    [SerializeField]
    private NavMeshAgent agent;
    [SerializeField]
    private float roamingPosMaxDistance = 15f;
    [SerializeField]
    private float viewDistance;
    [SerializeField]
    private float viewWidth;
    [SerializeField]
    private float visionStartOffset;
    [SerializeField]
    private float radius = 4f;
    [SerializeField]
    private float currTimeInStun;
    [SerializeField]
    private int attackDamage = 10;
    [SerializeField]
    private float timeInStun = 5f;
    [SerializeField]
    private float attackCooldown = 1f;

    [SerializeField]
    private GameObject e2;
    [SerializeField]
    private GameObject e3;
    [SerializeField]
    private GameObject e4;
    [SerializeField]
    private GameObject e5;
    [SerializeField]
    private Animator animator;

    private GameObject body;
    private NavMeshHit hit;
    private IDamagable target;
    private Transform targetTransform;
    /// <summary>
    /// While set, Update skips vision and roaming until the enemy is within reach of this object.
    /// </summary>
    private GameObject specialTarget;
    /// <summary>
    /// Update does nothing until Init has run, because body and animator are unset before then.
    /// </summary>
    private bool inited = false;
    private float lastAttackTime;


    // Start is called before the first frame update
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();
    }

    public void Init(int day)
    {
        agent.radius = 0.47f;
        agent.height = 0.39f;
        switch (day)
        {
            case 1:
                e2.SetActive(true);
                body = e2;
                agent.stoppingDistance = 2f;
                attackDamage = 10;
                break;
            case 2:
                e3.SetActive(true);
                body = e3;
                agent.stoppingDistance = 2f;
                attackDamage = 20;
                break;
            case 3:
                e4.SetActive(true);
                body = e4;
                agent.stoppingDistance = 2f;
                attackDamage = 30;
                break;
            case 4:
                e5.SetActive(true);
                body = e5;
                agent.stoppingDistance = 2f;
                attackDamage = 50;
                break;
        }
        animator = body.GetComponent<Animator>();
        // Damage is applied at the animation's hit event, not when the attack starts, and only if
        // the target is still within stopping distance then.
        body.GetComponent<EnemyAttackAnimEvent>().OnEnemyDamage += () =>
        {
            if (target != null && targetTransform != null && Vector3.Distance(transform.position, targetTransform.position) <= agent.stoppingDistance)
            {
                target.Damage(attackDamage);
            }
            // Clearing Attack lets the animator leave the attack state; Update starts the next
            // attack once attackCooldown has passed.
            animator.SetBool("Attack", false);
        };

        inited = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!inited)
        {
            return;
        }
        // Normalises speed for the animator; for example, a velocity of 1.5 at speed 3 gives 0.5.
        animator.SetFloat("velocity", agent.velocity.magnitude / agent.speed);
        if (agent.isStopped){
            return;
        }
        if (specialTarget != null)
        {
            Debug.Log($"distance special:{Vector3.Distance(transform.position, specialTarget.transform.position) - 0.5f}");
            // The 0.5 lets the object count as reached a little early; for example, 2.4 away with
            // stopping distance 2 gives 1.9, which qualifies.
            if(Vector3.Distance(transform.position, specialTarget.transform.position) - 0.5f <= agent.stoppingDistance)
            {
                 // One hit, then the special target is dropped and normal behaviour resumes next
                 // frame.
                 specialTarget.GetComponent<IDamagable>().Damage(1);
                specialTarget = null;
            }
            return;
        }
        target = null;
        // The capsule runs from visionStartOffset to viewDistance ahead with radius viewWidth, and
        // the mask skips anything on the enemy's own layer.
        var col1 = Physics.OverlapCapsule(transform.position + transform.forward * visionStartOffset, transform.position + transform.forward * viewDistance, viewWidth, ~(1 << this.gameObject.layer)).ToList();
        col1.RemoveAll(collider => { return !collider.TryGetComponent<IDamagable>(out IDamagable c); });
        if (col1.Count > 0)
        {
            var t = col1.Find(p => p.TryGetComponent<Player>(out Player p1));
            if(t != null)
            {
                // The destination follows the player on every frame it is seen; once it is out of
                // view, the agent keeps heading to the last seen position.
                agent.destination = t.transform.position;
                target = t.GetComponent<IDamagable>();
                targetTransform = t.transform;
            }
            else
            {
                target = null;
                targetTransform = null;
            }
        }
        else
        {
            target = null;
            targetTransform = null;
        }

        // Reaching the destination either attacks a target in range, respecting attackCooldown, or
        // picks a new roam point.
        if (Vector3.Distance(transform.position, agent.destination) <= agent.stoppingDistance)
        {
            Debug.Log("Agent stopped");
            if (target != null && targetTransform != null && Vector3.Distance(transform.position, targetTransform.position) <= agent.stoppingDistance)
            {
                if(Time.time >= lastAttackTime + attackCooldown)
                {
                    animator.SetBool("Attack", true);
                    lastAttackTime = Time.time;
                }
                return;
            }
            Roam();
        }
        if (!agent.hasPath)
        {
            Roam();
        }
    }

    /// <summary>
    /// Stun recovery runs on the fixed timestep: with timeInStun 5, the agent resumes after about 5
    /// seconds of accumulated fixedDeltaTime, and the counter resets for the next stun.
    /// </summary>
    private void FixedUpdate()
    {
        if (agent.isStopped)
        {
            currTimeInStun += Time.fixedDeltaTime;
            if(currTimeInStun >= timeInStun)
            {
                currTimeInStun = 0;
                agent.isStopped = false;
            }
        }
    }

    private void OnDrawGizmos()
    {
        Vector3 point1 = transform.position + transform.forward * visionStartOffset;
        Vector3 point2 = transform.position + transform.forward * viewDistance;
        float width = viewWidth;
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(point1, width);
        Gizmos.DrawWireSphere(point2, width);
        Vector3 vertOffest = transform.up * width;
        Vector3 horOffset = transform.right * width;
        Gizmos.DrawLine(point1 + vertOffest, point2 + vertOffest);
        Gizmos.DrawLine(point1 - vertOffest, point2 - vertOffest);
        Gizmos.DrawLine(point1 + horOffset, point2 + horOffset);
        Gizmos.DrawLine(point1 - horOffset, point2 - horOffset);

        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, roamingPosMaxDistance);
    }

    public void Damage(int damage)
    {
    }

    /// <summary>
    /// Picks a random horizontal offset up to roamingPosMaxDistance and snaps it to the NavMesh
    /// within radius. If no point lies that close, the destination is left unchanged.
    /// </summary>
    private void Roam()
    {
        var targetPos = Random.insideUnitSphere * roamingPosMaxDistance;
        targetPos.y = 0f;
        if(NavMesh.SamplePosition(transform.position + targetPos, out hit, radius, NavMesh.AllAreas))
        {
            agent.destination = hit.position;
            Debug.DrawLine(transform.position, hit.position, Color.yellow, 2);
        }
    }
    
    public void Stun()
    {
        agent.isStopped = true;
        Debug.Log("Stunned");
    }

    /// <summary>
    /// Moves toward the sound's source, snapped to the NavMesh; vision still overrides this on the
    /// next frame a player is seen.
    /// </summary>
    public void HeardSomething(Sound sound)
    {
        if (NavMesh.SamplePosition(sound.source.transform.position, out hit, radius, NavMesh.AllAreas))
        {
            agent.destination = hit.position;
            Debug.DrawLine(transform.position, hit.position, Color.yellow, 2);
        }
    }

    /// <summary>
    /// The target is ignored unless a NavMesh point lies within radius of it; the agent heads to
    /// the object itself, not to the sampled point.
    /// </summary>
    public void SpecialTask(GameObject specialTarget)
    {
        if (!NavMesh.SamplePosition(specialTarget.transform.position, out hit, radius, NavMesh.AllAreas))
        {
            return;
        }
        this.specialTarget = specialTarget;
        agent.destination = specialTarget.transform.position;
    }
}
