using UnityEngine;

/// <summary>
/// Represents a behaviour that can be late loaded.
/// </summary>
/// <typeparam name="TData">Data to be loaded.</typeparam>
public interface IPersistentBehaviourLateLoad<TData> : IPersistentBehaviourBase<TData> where TData : DataComponent
{
    /// <summary>
    /// Called after the regular load to read the behaviour's persistent state.
    /// </summary>
    /// <param name="data">Data to be loaded.</param>
    void LateLoad(TData data);
}
