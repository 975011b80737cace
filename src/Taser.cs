/*
 * Taser that is picked up by interacting and fired through Use. Pickup gives the player a taser
 * and, when a pickup task is pending, advances it and destroys this object; firing plays every
 * particle system and stuns what a camera sphere cast hits.
 */
using UnityEngine;

public class Taser : MonoBehaviour, IItem, IInteractable
{
    [SerializeField]
    private float shotLength;
    [SerializeField]
    private LayerMask enemyMask;
    [SerializeField]
    private ParticleSystem[] particles;

    public ItemType itemType 
    { 
        get; 
        private set; 
    }

    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if(instignator.TryGetComponent<Player>(out Player player))
        {
            player.GiveTaser();

            Task task = player.Tasks.Find((t) => t is PiskupTaserAndReparerTask);

            if(task == null)
                return -1;

            task.UpdateQUest();
            Destroy(gameObject);
        }
        return 0;
    }

    public void Use()
    {
        foreach (var particle in particles) 
        {
            particle.Play();
        }
        if(Physics.SphereCast(Camera.main.transform.position, 0.5f , Camera.main.transform.forward, out RaycastHit hit, shotLength, enemyMask))
        {
            // The stun target may sit on a parent of the hit collider; nothing happens if none is
            // found.
            hit.collider.GetComponentInParent<IDamagable>()?.Stun();
        }
    }

    public void UseCancel()
    {
    }

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
