/// <summary>For each vertex, the triangles (triangle t uses indices[3t..3t+2]) that contain it, in ascending order.</summary>
public class VertexTriangleLookup
{
    /// <summary>
    /// One vertex's run of triangle numbers inside the shared array; valid indices go from 0 to
    /// TriangleCount - 1.
    /// </summary>
    public readonly struct VertexInfo
    {
        private readonly int[] m_triangles;
        private readonly int m_start;

        public int TriangleCount { get; }

        public int this[int i] => m_triangles[m_start + i];

        public VertexInfo(int[] triangles, int start, int count)
        {
            m_triangles = triangles;
            m_start = start;
            TriangleCount = count;
        }
    }

    /// <summary>
    /// Vertex v's triangles sit in m_triangles from m_starts[v] up to m_starts[v + 1]. The extra
    /// last entry gives the final vertex an end.
    /// </summary>
    private readonly int[] m_starts;
    private readonly int[] m_triangles;

    public VertexInfo this[int vertex] => new VertexInfo(m_triangles, m_starts[vertex], m_starts[vertex + 1] - m_starts[vertex]);

    public VertexTriangleLookup(int[] indices, int vertexCount)
    {
        var triangleCount = indices.Length / 3;
        m_starts = new int[vertexCount + 1];
        for (var t = 0; t < triangleCount; t++)
        {
            for (var c = 0; c < 3; c++)
            {
                if (IsFirstCorner(indices, t, c))
                {
                    // Each count lands one slot to the right, so the prefix sum below turns the
                    // counts straight into starts.
                    m_starts[indices[t * 3 + c] + 1]++;
                }
            }
        }

        for (var v = 0; v < vertexCount; v++)
        {
            // Example with three vertices: [0, 2, 1, 3] becomes [0, 2, 3, 6], so vertex 1 owns
            // slot 2 only.
            m_starts[v + 1] += m_starts[v];
        }

        m_triangles = new int[m_starts[vertexCount]];
        var filled = new int[vertexCount];
        for (var t = 0; t < triangleCount; t++)
        {
            for (var c = 0; c < 3; c++)
            {
                if (IsFirstCorner(indices, t, c))
                {
                    var vertex = indices[t * 3 + c];
                    // Triangles are visited in ascending order, so each vertex's run comes out
                    // sorted.
                    m_triangles[m_starts[vertex] + filled[vertex]++] = t;
                }
            }
        }
    }

    // A triangle that repeats a vertex is listed once for it.
    private static bool IsFirstCorner(int[] indices, int triangle, int corner)
    {
        // For triangle (5, 5, 7), corner 1 repeats corner 0, so vertex 5 gets the triangle only
        // once.
        var vertex = indices[triangle * 3 + corner];
        for (var c = 0; c < corner; c++)
        {
            if (indices[triangle * 3 + c] == vertex)
            {
                return false;
            }
        }
        return true;
    }
}
