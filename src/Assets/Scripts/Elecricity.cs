/*
 * Handles hold-to-repair: with a pending electricity-repair task and one copper, the first call
 * returns repairDuration, and the finished-hold call spends the copper and advances that task.
 */
using UnityEngine;

namespace Assets.Scripts
{
    public class Elecricity : MonoBehaviour, IInteractable, IReparer
    {
        [SerializeField]
        private float repairDuration = 4;

        public float Interact(GameObject instignator, bool finishedHolding = false)
        {
            if (instignator.TryGetComponent(out Player player))
            {
                Task breakTask = player.Tasks.Find((t) => t is RepareElectricityTask);
                // Returns -1 without a repair task; a player lacking copper falls through to 0.
                if (breakTask == null)
                    return -1;
                if (player.CheckForMaterial(ItemType.Copper, 1))
                {
                    if (finishedHolding == false)
                        return repairDuration;
                    player.GetMaterial(ItemType.Copper, 1);
                    breakTask.UpdateQUest();
                }
            }
            return 0;
        }
    }
}
