/*
 * Lootable container: a player's first interaction returns a random hold time between the two
 * limits, and the finished hold grants one material.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Storage : MonoBehaviour, IInteractable
{
    [SerializeField]
    float minLootingTIme = 1;
    [SerializeField]
    float maxLootingTIme = 4;
    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if (instignator.TryGetComponent<Player>(out Player player))
        {
            if (finishedHolding == false)
                return Random.Range(minLootingTIme, maxLootingTIme);

            // Integer Random.Range excludes its upper bound, so the cast yields ItemType values 2
            // through 5.
            player.AddMaterial((ItemType)Random.Range(2, 6));
        }
        return -2;
    }

}
