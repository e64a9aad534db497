/// <summary>
/// Represents a behaviour that can be persisted.
/// </summary>
/// <typeparam name="TData">Data to be loaded and/or saved.</typeparam>
public interface IPersistentBehaviour<TData> : IPersistentBehaviourBase<TData> where TData : DataComponent
{
    /// <summary>
    /// Called during load to override the behaviour's persistent state.
    /// </summary>
    /// <param name="data">Data to be loaded.</param>
    void Load(TData data);
}
