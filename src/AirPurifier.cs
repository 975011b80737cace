/*
 * Lets a player holding an AirFilter finish a ChangeAirFilterTask by holding interact: the first
 * call returns the hold time, and the call with finishedHolding set spends the filter.
 */
using UnityEngine;

public class AirPurifier : MonoBehaviour, IInteractable
{
    [SerializeField]
    private float changeFilterDUration = 5f;

    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if(instignator.TryGetComponent<Player>(out Player p1))
        {
            Task t = p1.Tasks.Find(t1 => t1 is ChangeAirFilterTask);
            if (t == null)
            {
                return -1f; // spawn information
            }
            if (p1.CheckForMaterial(ItemType.AirFilter))
            {
                if (!finishedHolding)
                {
                    return changeFilterDUration;
                }
                p1.GetMaterial(ItemType.AirFilter);
                t.UpdateQUest();
            }
        }
        // Also reached when there is no Player or no filter, so 0 does not by itself mean the task
        // advanced.
        return 0;
    }
}
