/*
 * Gas tank repair point that exists as a component only on day 4. A first Interact returns the
 * hold time when the player has a RepareGasTankTask and at least one iron; the completion call
 * spends one iron and advances the task.
 */
using UnityEngine;

public class RepareGasTank : MonoBehaviour, IInteractable, IReparer
{
    [SerializeField]
    private float repairDuration = 5;
    private void Start()
    {
        if(GameplayManager.Instance.day != 4)
        {
            // Destroy(this) removes only this component, leaving the object in place.
            Destroy(this);
        }
        Debug.Log(GameplayManager.Instance.day);
    }
    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        Debug.Log("dsaldsahdosaidoiasjdisaidsajidjsaidijadi");
        if (instignator.TryGetComponent<Player>(out Player player))
        {
            Debug.Log("spdadpsfijdsiufhodsujfidskzofl");
            Task task = player.Tasks.Find((c)=> c is RepareGasTankTask);
            Debug.Log($"task len:{player.Tasks.Count}");
            foreach (var item in player.Tasks)
            {
                Debug.Log($"V listu je task typu: {item.GetType()}");
            }
            if (task == null)
            {
                // No matching task returns -1, so callers start no hold.
                return -1;
            }

            if(player.CheckForMaterial(ItemType.Iron, 1))
            {
                if(finishedHolding == false)
                    return repairDuration;

                player.GetMaterial(ItemType.Iron, 1);

                task.UpdateQUest();
            }

            
        }
        return 0;
    }
}
