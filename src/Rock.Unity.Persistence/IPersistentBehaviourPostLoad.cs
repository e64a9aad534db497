using UnityEngine;

/// <summary>
/// Represents a behaviour that can be post loaded.
/// </summary>
public interface IPersistentBehaviourPostLoad : IPersistent
{
    /// <summary>
    /// Called after all behaviours are loaded.
    /// </summary>
    void PostLoad();
}
