using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Base of a component that adds its NavMesh data at its pose; while tracking, the data follows the transform.
/// </summary>
public abstract class NavMeshTracking : MonoBehaviour
{
	NavMeshDataInstance m_instance;
	Vector3 m_position;
	Quaternion m_rotation;

	public bool IsTracking { get; set; }

	protected abstract NavMeshData GetData();

	public void AddData(bool updatePosition)
	{
		RemoveData();
		IsTracking = updatePosition;
		m_position = transform.position;
		m_rotation = transform.rotation;
		m_instance = NavMesh.AddNavMeshData(GetData(), m_position, m_rotation);
		m_instance.owner = this;
	}

	public void RemoveData()
	{
		m_instance.Remove();
		m_instance = default;
	}

	void LateUpdate()
	{
		if (IsTracking && m_instance.valid && (transform.position != m_position || transform.rotation != m_rotation))
		{
			AddData(true);
		}
	}
}
