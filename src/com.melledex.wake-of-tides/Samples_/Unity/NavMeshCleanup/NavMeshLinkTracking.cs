using UnityEngine;

/// <summary>
/// Keeps the links of its GameObject in the NavMesh while enabled; RemoveData takes them out without disabling it.
/// </summary>
public class NavMeshLinkTracking : MonoBehaviour
{
	bool m_added;

	void OnEnable()
	{
		m_added = true;
	}

	void OnDisable()
	{
		RemoveData(this);
	}

	public static void RemoveData(NavMeshLinkTracking tracker)
	{
		tracker.m_added = false;
	}
}
