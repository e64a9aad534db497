using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents an object that can discover additional transforms.
/// </summary>
public interface IPersistentHierarchy
{
    /// <summary>
    /// Called by persistence in order to acquire all transforms.
    /// </summary>
    /// <param name="results">Result container to store all additional transforms on.</param>
    void GetChildren(HashSet<GameObject> results);
}
