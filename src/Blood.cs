/*
 * A blood puddle that exists only on day 0; holding interact on it for taskDuration advances the
 * player's CleanBloodTask and removes the puddle.
 */
using UnityEngine;

public class Blood : MonoBehaviour, IInteractable
{
    [SerializeField]
    private float taskDuration = 5f;

    public float Interact(GameObject instignator, bool finishedHolding = false)
    {

        if(instignator.TryGetComponent<Player>(out Player p1))
        {
            Task t = p1.Tasks.Find(t1 => t1 is CleanBloodTask);
            if (t == null)
            {
                return -1f; // spawn information
            }
            if (!finishedHolding)
            {
                // The first call returns the hold time; only the call with finishedHolding set
                // counts the puddle and destroys it.
                return taskDuration;
            }
            t.UpdateQUest();
            Destroy(gameObject);
        }
        return -2f;
    }

    // Start is called before the first frame update
    void Start()
    {
        if (GameplayManager.Instance.day != 0)
        {
            Destroy(gameObject);
        }
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
