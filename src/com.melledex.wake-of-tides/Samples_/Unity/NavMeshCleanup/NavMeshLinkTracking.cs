using UnityEngine;

/// <summary>
/// Marks a GameObject whose links are kept in the NavMesh; RemoveData takes them out without disabling it. The
/// links here add no separate nav data, so there is nothing to remove.
/// </summary>
public class NavMeshLinkTracking : MonoBehaviour
{
	public static void RemoveData(NavMeshLinkTracking tracker)
	{
	}
}
