using UnityEngine;

public enum ItemType
{
    Copper,
    Iron,
    AirFilter,
    Fuel
}
public class MaterialItem : MonoBehaviour, IItem, IInteractable
{
    [field: SerializeField]
    public ItemType itemType { get; private set; }

    /// <summary>
    /// Any player touch adds one unit of this type and removes the pickup.
    /// </summary>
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
