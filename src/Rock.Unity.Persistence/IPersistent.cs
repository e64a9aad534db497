/// <summary>
/// Marks an object that takes part in save and load.
/// </summary>
public interface IPersistent
{
}
