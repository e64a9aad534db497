// Stand-in for Unity's uGUI UnityEngine.UI.VertexHelper: the vertices and triangles a Graphic builds, copied into a Mesh.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_vertices = new List<UIVertex>();
        private readonly List<int> m_indices = new List<int>();

        public int currentVertCount => m_vertices.Count;

        public void Clear()
        {
            m_vertices.Clear();
            m_indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            m_vertices.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_indices.Add(idx0);
            m_indices.Add(idx1);
            m_indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = m_vertices[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            m_vertices[i] = vertex;
        }

        /// <summary>Positions, uv0 (uv), uv1 (uv2) and triangles into the mesh.</summary>
        public void FillMesh(Mesh mesh)
        {
            // Unlike Unity, this stub neither clears the mesh first nor copies colours, normals or
            // tangents, and it does not throw at 65000 or more vertices.
            mesh.vertices = m_vertices.Select(v => v.position).ToArray();
            mesh.uv = m_vertices.Select(v => new Vector2(v.uv0.x, v.uv0.y)).ToArray();
            mesh.uv2 = m_vertices.Select(v => new Vector2(v.uv1.x, v.uv1.y)).ToArray();
            mesh.triangles = m_indices.ToArray();
        }
    }
}
