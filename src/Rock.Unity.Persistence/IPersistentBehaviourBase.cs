/// <summary>
/// Represents a behaviour that can be persisted.
/// </summary>
/// <typeparam name="TData">Data containing persisted state.</typeparam>
public interface IPersistentBehaviourBase<TData> : IPersistentBehaviour where TData : DataComponent
{
    /// <summary>
    /// Called during save to override the behaviour's default save state.
    /// </summary>
    /// <param name="data">Data to be saved.</param>
    void Save(TData data);
}
