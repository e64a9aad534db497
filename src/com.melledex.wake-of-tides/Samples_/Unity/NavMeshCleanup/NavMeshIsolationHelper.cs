using UnityEngine;

/// <summary>
/// Shows one object's NavMesh alone (an editor view mode); at runtime there is no isolation, so Isolate(null, 0),
/// which ends it, has nothing to do.
/// </summary>
public static class NavMeshIsolationHelper
{
	public static void Isolate(Object target, int value)
	{
	}
}
