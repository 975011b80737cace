/*
 * Declares the item interface and ItemType, and implements MaterialItem. MaterialItem is a pickup
 * that adds its type to the interacting player's materials and removes itself; its Use methods do
 * nothing.
 */
using UnityEngine;

public interface IItem
{
    ItemType itemType { get;}
    void Use();
    void UseCancel();
}

public enum ItemType { Taser, Reparer, Iron, Copper, AirFilter, Fuel }
public class MaterialItem : MonoBehaviour, IItem, IInteractable
{
    [field: SerializeField]
    public ItemType itemType { get; private set; }

    public float Interact(GameObject instignator, bool finishedHolding = false)
    {
        if(instignator.TryGetComponent<Player>(out Player p1))
        {
            p1.AddMaterial(itemType);
            Destroy(gameObject);
        }
        return 0f;
    }

    public void Use()
    {
    }

    public void UseCancel()
    {
    }
}
