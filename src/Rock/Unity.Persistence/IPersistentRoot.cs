/// <summary>
/// Marks the root component of an object that is saved as a whole.
/// </summary>
public interface IPersistentRoot
{
}
