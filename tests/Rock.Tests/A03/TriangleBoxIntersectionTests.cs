/*
 * Checks TriangleBoxIntersectionTest, a component wired to a MeshFilter and a box Transform. When
 * the component is made, it builds a one-triangle mesh if none is present, and it reports whether
 * the axis-aligned box overlaps the triangle in world space. The results are re-read after the box
 * or triangle transform moves.
 */
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class TriangleBoxIntersectionTests
    {
        [Fact]
        public void EnablingBuildsTheTriangleAndTheBoxIsTestedAgainstIt()
        {
            Host.Reset();
            var triangle = new GameObject("triangle").AddComponent<MeshFilter>();
            var box = new GameObject("box").transform;
            box.position = new Vector3(0.2f, 0, 0.2f);
            box.localScale = new Vector3(0.1f, 0.1f, 0.1f);

            // Make assigns the named serialized fields before the component starts, so the
            // triangle mesh is already built when the checks run.
            var test = ComponentScene.Make<TriangleBoxIntersectionTest>("m_triangle", triangle, "m_box", box);

            var mesh = triangle.sharedMesh;
            Assert.Equal(new[] { Vector3.zero, Vector3.right, Vector3.forward }, mesh.vertices);
            // The triangle is listed in both windings, so it faces both ways, while every normal
            // points +Y.
            Assert.Equal(new[] { 0, 1, 2, 0, 2, 1 }, mesh.triangles);
            Assert.All(mesh.normals, n => Assert.Equal(Vector3.up, n));
            // The box is centred on the transform's position, and its size is the world scale.
            Assert.Equal(new Bounds(box.position, box.lossyScale), test.Box);
            Assert.True(test.Intersects);

            // At (0.8, 0.8), x + z = 1.6, which is past the hypotenuse x + z = 1 of the unit right
            // triangle.
            box.position = new Vector3(0.8f, 0, 0.8f); // beyond the hypotenuse
            Assert.False(test.Intersects);
        }

        [Fact]
        public void TriangleFollowsItsTransformAndAnExistingMeshIsKept()
        {
            Host.Reset();
            var triangle = new GameObject("triangle").AddComponent<MeshFilter>();
            var existing = new Mesh { vertices = new[] { Vector3.zero, new Vector3(2, 0, 0), new Vector3(0, 0, 2) } };
            triangle.sharedMesh = existing;
            triangle.transform.position = new Vector3(0, 5, 0);
            var box = new GameObject("box").transform;
            box.position = new Vector3(1.5f, 0, 0.2f);
            box.localScale = new Vector3(0.2f, 0.2f, 0.2f);

            var test = ComponentScene.Make<TriangleBoxIntersectionTest>("m_triangle", triangle, "m_box", box);

            // An existing mesh is left in place rather than replaced.
            Assert.Same(existing, triangle.sharedMesh);
            // The existing triangle has legs of length 2, so x + z = 1.7 is inside it, but the
            // mesh is lifted to y = 5. The box meets it only once it is raised to the same height.
            Assert.False(test.Intersects);
            box.position = new Vector3(1.5f, 5, 0.2f);
            Assert.True(test.Intersects);
        }
    }
}
