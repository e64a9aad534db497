/*
 * Checks QTransform, a position plus orientation pair, against hand-computed results. The pair is
 * used with a parent 5 m along +Z turned 90 degrees about Y, and a child 1 m along +X turned 90
 * degrees about X. The tests cover composing and splitting world, parent and local transforms,
 * inverse and delta, transforming points and normals, lerping, and the basis axes. They also cover
 * reading and writing Unity Transforms and converting to a Unity.Mathematics RigidTransform.
 */
using Unity.Mathematics;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class QTransformTests
    {
        private static readonly QTransform Parent = new QTransform(new Vector3(0, 0, 5), Quaternion.AngleAxis(90, Vector3.up));
        private static readonly QTransform Local = new QTransform(Vector3.right, Quaternion.AngleAxis(90, Vector3.right));

        private static void Near(Quaternion expected, Quaternion actual)
        {
            // Compares rotations up to sign, because q and -q describe the same rotation.
            Assert.True(Mathf.Abs(Quaternion.Dot(expected, actual)) > 0.99999f, $"expected {expected.x} {expected.y} {expected.z} {expected.w}, got {actual.x} {actual.y} {actual.z} {actual.w}");
        }

        [Fact]
        public void ChildTimesParentGivesTheWorldTransformAndBack()
        {
            // The child goes on the left and the parent on the right. The child's (1,0,0) turned
            // 90 degrees about Y becomes (0,0,-1), and adding the parent's (0,0,5) gives (0,0,4).
            var world = Local * Parent;

            VectorAssert.Near(new Vector3(0, 0, 4), world.Position);
            Near(Parent.Orientation * Local.Orientation, world.Orientation);

            // CalculateLocalTransform strips the parent from a world transform.
            // CalculateParentTransform strips the child instead, and both must give back the
            // inputs.
            var local = QTransform.CalculateLocalTransform(world, Parent);
            VectorAssert.Near(Local.Position, local.Position);
            Near(Local.Orientation, local.Orientation);

            var parent = QTransform.CalculateParentTransform(world, Local);
            VectorAssert.Near(Parent.Position, parent.Position);
            Near(Parent.Orientation, parent.Orientation);
        }

        [Fact]
        public void InverseUndoesTheTransform()
        {
            var identity = Parent * Parent.Inverse;
            VectorAssert.Near(Vector3.zero, identity.Position);
            Near(Quaternion.identity, identity.Orientation);

            var point = new Vector3(1, 2, 3);
            var moved = QTransform.TransformCoordinate(point, Parent);
            // A 90-degree turn about Y maps (x,y,z) to (z,y,-x), so (1,2,3) becomes (3,2,-1). The
            // parent offset then gives (3,2,4).
            VectorAssert.Near(new Vector3(3, 2, 4), moved);
            VectorAssert.Near(point, QTransform.TransformCoordinateInverse(moved, Parent));
            // TransformNormal only rotates, so the translation is left out.
            VectorAssert.Near(new Vector3(3, 2, -1), QTransform.TransformNormal(point, Parent));
            VectorAssert.Near(point, QTransform.TransformNormalInverse(new Vector3(3, 2, -1), Parent));
        }

        [Fact]
        public void DeltaTakesStartToEnd()
        {
            // Delta is the transform that, put on the left of the start, produces the end.
            var delta = QTransform.Delta(Parent, Local);
            var end = delta * Parent;
            VectorAssert.Near(Local.Position, end.Position);
            Near(Local.Orientation, end.Orientation);
        }

        [Fact]
        public void LerpMovesLinearlyAndTurnsSpherically()
        {
            // The position moves on a straight line, while the orientation takes half of the
            // 90-degree turn.
            var halfway = QTransform.Lerp(QTransform.Identity, Parent, 0.5f);
            VectorAssert.Near(new Vector3(0, 0, 2.5f), halfway.Position);
            Near(Quaternion.AngleAxis(45, Vector3.up), halfway.Orientation);
        }

        [Fact]
        public void AxesFollowTheOrientation()
        {
            VectorAssert.Near(Vector3.right, Parent.Forward);
            // Turning 90 degrees about Y sends forward (+Z) to +X and right (+X) to -Z.
            VectorAssert.Near(Vector3.back, Parent.Right);
            VectorAssert.Near(Vector3.up, Parent.Up);
            // FromPoints faces from the first point towards the second, here along +Z.
            VectorAssert.Near(Vector3.forward, QTransform.FromPoints(Vector3.right, new Vector3(1, 0, 5), Vector3.up).Forward);
        }

        [Fact]
        public void ReadsAndWritesTransformsInWorldAndLocalSpace()
        {
            var parentObject = new GameObject("parent");
            // AssignTo writes world position and rotation, while AssignToLocal writes values
            // relative to the parent.
            Parent.AssignTo(parentObject.transform);
            var child = new GameObject("child").transform;
            child.SetParent(parentObject.transform, false);
            Local.AssignToLocal(child);

            // The implicit conversion from a Transform reads world space, while Local reads the
            // local values.
            QTransform world = child;
            VectorAssert.Near(new Vector3(0, 0, 4), world.Position);
            VectorAssert.Near(Vector3.right, QTransform.Local(child).Position);

            new QTransform(new Vector3(7, 0, 0), Quaternion.identity).AssignTo(child);
            VectorAssert.Near(new Vector3(7, 0, 0), child.position);
            // The world point (7,0,0), taken into the parent frame, is (7,0,-5) after removing the
            // offset. Undoing the turn gives (5,0,7).
            VectorAssert.Near(new Vector3(5, 0, 7), child.localPosition);

            // RelativeTransform combines the parent Transform with a local QTransform, giving the
            // same world pose as Local * Parent.
            var relative = new RelativeTransform(parentObject.transform, Local);
            VectorAssert.Near(new Vector3(0, 0, 4), relative.WorldPosition);
            Near(Parent.Orientation * Local.Orientation, relative.WorldRotation);
        }

        [Fact]
        public void ConvertsToRigidTransform()
        {
            // The implicit conversion copies position and rotation components one for one.
            RigidTransform rigid = Parent;
            Assert.Equal(5f, rigid.pos.z);
            Assert.Equal(Parent.Orientation.y, rigid.rot.value.y);
            Assert.Equal(Parent.Orientation.w, rigid.rot.value.w);
        }
    }
}
