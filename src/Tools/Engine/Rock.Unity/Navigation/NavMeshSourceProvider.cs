using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// A component that adds build sources of its own to the NavMesh built around it (see NavMeshUtilities.CollectSources).
/// </summary>
public abstract class NavMeshSourceProvider : MonoBehaviour
{
    public abstract void GetSources(int agentTypeID, List<NavMeshBuildSource> resultList);
}
