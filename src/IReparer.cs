/// <summary>
/// Marks what is mended with the held reparer (left mouse button) rather than with the interact key.
/// </summary>
public interface IReparer
{
}
