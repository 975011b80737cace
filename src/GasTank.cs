/*
 * Completes the player's FillUpGasTankTask by spending one Fuel through a hold: the first call
 * returns fillGasDUration, and the call with finishedHolding set takes the fuel and completes the
 * task.
 */
using UnityEngine;

public class GasTank : MonoBehaviour, IInteractable
{
    [SerializeField]
    private float fillGasDUration = 5f;

    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if (instignator.TryGetComponent<Player>(out Player p1))
        {
            Task t = p1.Tasks.Find(t1 => t1 is FillUpGasTankTask);
            if (t == null)
            {
                return -1f; // spawn information
            }
            if (p1.CheckForMaterial(ItemType.Fuel))
            {
                if (!finishedHolding)
                {
                    return fillGasDUration;
                }
                p1.GetMaterial(ItemType.Fuel);
                t.UpdateQUest();
            }
        }
        return 0;
    }
}
