/*
 * Pairs a NavMeshLink with a search radius and reports the link's endpoints in world space,
 * drawing that radius around each endpoint while the object is selected.
 */
using Rock.Unity;
using UnityEngine;
using Unity.AI.Navigation;

public class NavMeshCleanupConnection : MonoBehaviour
{
	[NotNull]
	[SerializeField]
	NavMeshLink m_link;
	[SerializeField]
	[Tooltip("Distance to look for NavMesh")]
	float m_radius = 2f;

	public NavMeshLink Link => m_link;
	public float Radius => m_radius;

	public void GetPoints(out Vector3 worldPoint1, out Vector3 worldPoint2)
	{
		// The link's start and end points are local to the link, so they go through the link's own
		// transform rather than this component's.
		worldPoint1 = m_link.transform.TransformPoint(m_link.startPoint);
		worldPoint2 = m_link.transform.TransformPoint(m_link.endPoint);
	}

	void OnDrawGizmosSelected()
	{
		GetPoints(out var pos0, out var pos1);
		// Resets the gizmo matrix so the spheres appear at the world positions already computed.
		Gizmos.matrix = Matrix4x4.identity;
		Gizmos.DrawWireSphere(pos0, m_radius);
		Gizmos.DrawWireSphere(pos1, m_radius);
	}
}
