/*
 * Lets an editor check a box against a triangle in the scene, in edit mode as well as play mode.
 * The box is built from a transform's world position and lossy scale. The triangle is read back
 * from a mesh filter's shared mesh, taking its first three vertices into world space. Intersects
 * and the gizmos both go through GetTriangle, so they follow the mesh, not the serialized points,
 * until RebuildMesh runs again.
 */
using Rock.Unity;
using UnityEngine;

[ExecuteAlways]
public class TriangleBoxIntersectionTest : MonoBehaviour
{
	[SerializeField] private Vector3 m_t0 = Vector3.zero;
	[SerializeField] private Vector3 m_t1 = new Vector3(1, 0, 0);
	[SerializeField] private Vector3 m_t2 = new Vector3(0, 0, 1);
	[SerializeField, NotNull] private Transform m_box;
	[SerializeField, NotNull] private MeshFilter m_triangle;
	[SerializeField] private bool m_debugTriangle = true;
	[SerializeField] private bool m_debugBox = false;

	[Display]
	public Bounds Box
	{
		get
		{
			// Bounds takes a full size, so a scale of 2 spans one unit either side of the
			// position; rotation is ignored.
			return new Bounds(m_box.position, m_box.lossyScale);
		}
	}

	[Display]
	public bool Intersects
	{
		get
		{
			GetTriangle(out Vector3 v0, out Vector3 v1, out Vector3 v2);
			return Collisions.BoxIntersectsTriangle(Box, v0, v1, v2);
		}
	}

	private void OnEnable()
	{
		// Only builds a mesh when none is assigned, so an existing mesh is kept on enable.
		if (m_triangle != null && m_triangle.sharedMesh == null)
		{
			RebuildMesh();
		}
	}

	void OnDrawGizmosSelected()
	{
		Gizmos.matrix = Matrix4x4.identity;
		if (m_debugTriangle)
		{
			GetTriangle(out Vector3 v0, out Vector3 v1, out Vector3 v2);
			Gizmos.color = Color.red;
			Gizmos.DrawLine(v0, v1);
			Gizmos.DrawLine(v1, v2);
			Gizmos.DrawLine(v2, v0);
		}

		if (m_debugBox)
		{
			var box = Box;
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube(box.center, box.size);
		}

	}

	[Button(ButtonFlags.AlwaysDelayed)]
	private void RebuildMesh()
	{
		// With the default points this is Cross((0,0,1),(1,0,0)) = (0,1,0), pointing up.
		var normal = Vector3.Cross(m_t2 - m_t0, m_t1 - m_t0).normalized;
		var mesh = new Mesh();
		mesh.name = "Triangle";
		mesh.vertices = new Vector3[] 
		{
			m_t0, m_t1, m_t2
		};
		mesh.normals = new Vector3[] 
		{
			normal, normal, normal
		};
		mesh.uv = new Vector2[]
		{
			new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1)
		};
		// Both windings are listed so the triangle faces both ways.
		mesh.triangles = new int[]
		{
			0,1,2,
			0,2,1
		};
		m_triangle.sharedMesh = mesh;
	}

	public void GetTriangle(out Vector3 v0, out Vector3 v1, out Vector3 v2)
	{
		// Needs a mesh with at least three vertices.
		var vertices = m_triangle.sharedMesh.vertices;
		v0 = m_triangle.transform.TransformPoint(vertices[0]);
		v1 = m_triangle.transform.TransformPoint(vertices[1]);
		v2 = m_triangle.transform.TransformPoint(vertices[2]);
	}
}
