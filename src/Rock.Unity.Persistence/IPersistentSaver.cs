/// <summary>
/// A helper class to perform persistent operations.
/// </summary>
/// <typeparam name="TData">Data to be processed.</typeparam>
public interface IPersistentSaver<TData>
{
    /// <summary>
    /// Called during save to get an entity's persisted data.
    /// </summary>
    /// <param name="data">Data to be saved.</param>
    void Save(ref TData data);

    /// <summary>
    /// Called during load to allow the behaviour to read from persistent data.
    /// </summary>
    /// <param name="data">Data to be loaded.</param>
    void Load(TData data);

    /// <summary>
    /// Called to late load an entity's persisted data.
    /// </summary>
    /// <param name="data">Data to be loaded.</param>
    void LateLoad(TData data);
}
