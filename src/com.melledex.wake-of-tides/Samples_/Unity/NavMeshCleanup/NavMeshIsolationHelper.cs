using UnityEngine;

/// <summary>
/// The object whose NavMesh is shown alone (isolated) and the isolation value; Isolate(null, 0) ends the isolation.
/// </summary>
public static class NavMeshIsolationHelper
{
	static Object s_target;
	static int s_value;

	public static void Isolate(Object target, int value)
	{
		s_target = target;
		s_value = value;
	}
}
