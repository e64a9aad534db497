/*
 * Checks that TriangleIslands groups the triangles of an index buffer into islands joined through
 * shared vertices, both with and without size sorting and with extra vertex links. It also checks
 * that an island maps back to its index slice, to its triangles in a NavMeshTriangulation, and
 * that a per-vertex triangle lookup can be built. Every test except the lookup test reuses the
 * same three-triangle buffer over ten vertices.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;

namespace Rock.Tests
{
    public class TriangleIslandsTests
    {
        // triangle 0 stands alone; triangles 1 and 2 share vertex 5; vertex 9 is unused
        private static readonly int[] Indices = { 0, 1, 2, 3, 4, 5, 5, 6, 7 };

        [Fact]
        public void TrianglesSharingVerticesFormIslandsLargestFirst()
        {
            // With the sort flag true, the two-triangle island is expected at index 0 and the lone
            // triangle 0 at index 1.
            var islands = new TriangleIslands(Indices, 10, true);

            Assert.Equal(2, islands.IslandCount);
            Assert.Equal(new[] { 1, 2 }, islands[0].Triangles);
            Assert.Equal(new[] { 0 }, islands[1].Triangles);
            Assert.Equal(new[] { 3, 4, 5, 5, 6, 7 }, islands[0].GetIndices(Indices));

            var triangulation = new NavMeshTriangulation
            {
                vertices = new Vector3[10],
                indices = Indices,
                areas = new[] { 0, 3, 4 },
            };
            triangulation.vertices[6] = Vector3.up;
            // Local triangle 1 of island 0 is global triangle 2, with indices 5, 6 and 7. So v1 is
            // vertex 6, set to up just above, and area is areas[2] = 4.
            islands[0].GetTriangle(1, triangulation, out var v0, out var v1, out var v2, out var area);
            Assert.Equal(Vector3.up, v1);
            Assert.Equal(4, area);
        }

        [Fact]
        public void UnsortedIslandsFollowVertexOrder()
        {
            // With the flag false, island 0 is expected to be triangle 0 alone, which uses the
            // lowest vertices 0 to 2.
            var islands = new TriangleIslands(Indices, 10, false);
            Assert.Equal(1, islands[0].TriangleCount);
            Assert.Equal(2, islands[1].TriangleCount);
        }

        [Fact]
        public void ExtraConnectionsJoinIslands()
        {
            // Linking vertex 7 to vertex 2 ties triangle 0 to the island of triangles 1 and 2,
            // leaving one island of three.
            var islands = new TriangleIslands(Indices, 10, true, new[] { new Vector2I(7, 2) });
            Assert.Equal(1, islands.IslandCount);
            Assert.Equal(3, islands[0].TriangleCount);
        }

        [Fact]
        public void LookupListsTheTrianglesOfEachVertex()
        {
            // Vertex 2 sits in all three triangles and twice in triangle 2, yet lookup[2] is
            // expected to count triangle 2 only once. Vertex 3 appears only in triangle 1.
            new TriangleIslands(new[] { 0, 1, 2, 2, 1, 3, 2, 2, 4 }, 5, true, out var lookup);

            Assert.Equal(3, lookup[2].TriangleCount);
            Assert.Equal(new[] { 0, 1, 2 }, new[] { lookup[2][0], lookup[2][1], lookup[2][2] });
            Assert.Equal(1, lookup[3].TriangleCount);
            Assert.Equal(1, lookup[3][0]);
        }
    }
}
