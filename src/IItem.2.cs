public interface IItem
{
    ItemType itemType { get;}
    void Use();
    void UseCancel();
}

/// <summary>
/// Order matters: Storage picks loot by casting the integers 2 to 5 to this enum.
/// </summary>
public enum ItemType { Taser, Reparer, Iron, Copper, AirFilter, Fuel }
