/*
 * Represents a rigid pose, a rotation plus a position with no scale, and provides composition,
 * inversion, interpolation and mapping of points and directions between frames. Multiply is the
 * core operation: left * right applies left first and then right, so a local pose times its
 * parent's pose gives the world pose. Invert and Delta are built on Multiply. The Calculate*
 * helpers solve world = local * parent for whichever of the three is unknown, and the
 * quaternion-only overloads use the same order. Most operations come as an in/out form that does
 * the work plus a by-value wrapper that calls it.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Unity.Mathematics;
using UnityEngine;

namespace Rock
{
    /// <summary>
    /// Sequential layout fixes the field order in memory: the four quaternion floats come first,
    /// then the three position floats.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    [System.Serializable]
    public struct QTransform
    {
        public Quaternion Orientation;
        public Vector3 Position;

        /// <summary>
        /// Has zero position and identity rotation, so multiplying by it on either side leaves a
        /// pose unchanged.
        /// </summary>
        public static readonly QTransform Identity = new QTransform(Vector3.zero, Quaternion.identity);

        /// <summary>
        /// Recomputed on every access through Invert; nothing is cached.
        /// </summary>
        public QTransform Inverse => Invert(this);
        public Vector3 Forward => Orientation.GetForward();
        public Vector3 Right => Orientation.GetRight();
        public Vector3 Up => Orientation.GetUp();

        //=====================================================================================================================

        public QTransform(Vector3 position, Quaternion orientation)
        {
            this.Orientation = orientation;
            this.Position = position;
        }
        /// <summary>
        /// Reads the world-space rotation and position; use Local to get the parent-relative pair
        /// instead.
        /// </summary>
        public QTransform(Transform transform)
        {
            this.Orientation = transform.rotation;
            this.Position = transform.position;
        }
        /// <summary>
        /// The orientation comes from LookRotation, so forward becomes the local +Z axis and up
        /// only decides the roll around it.
        /// </summary>
        public QTransform(Vector3 position, Vector3 forward, Vector3 up)
        {
            Orientation = Quaternion.LookRotation(forward, up);
            Position = position;
        }

        /// <summary>
        /// Builds a pose at position that looks toward target. When target equals position, the
        /// difference normalizes to the zero vector, so forward carries no direction.
        /// </summary>
        public static QTransform FromPoints(Vector3 position, Vector3 target, Vector3 up)
        {
            var forward = (target - position).normalized;
            return new QTransform(position, forward, up.Orthonormalize(forward));
        }

        /// <summary>
        /// Writes the pose in world space in one call, whereas AssignToLocal writes the same values
        /// as the local pair.
        /// </summary>
        public void AssignTo(Transform transform)
        {
            transform.SetPositionAndRotation(Position, Orientation);
        }
        public void AssignToLocal(Transform transform)
        {
            transform.localPosition = Position;
            transform.localRotation = Orientation;
        }

        public static QTransform Local(Transform transform)
        {
            return new QTransform(transform.localPosition, transform.localRotation);
        }

        //=====================================================================================================================
        public static QTransform Lerp(in QTransform a, in QTransform b, float t)
        {
            // Both fields are assigned before the return, so the uninitialized local is definitely
            // assigned. Vector3.Lerp and Quaternion.Slerp both clamp t to [0,1], so any t outside
            // that range returns a or b.
            QTransform result;
            result.Position = Vector3.Lerp(a.Position, b.Position, t);
            result.Orientation = Quaternion.Slerp(a.Orientation, b.Orientation, t);
            return result;
        }

        public static QTransform Delta(QTransform startTransform, QTransform endTransform)
        {
            Delta(startTransform, endTransform, out var deltaTransform);
            return deltaTransform;
        }
        /// <summary>
        /// Computes end * inverse(start), which is the pose d for which d * start == end, that is,
        /// end expressed in start's frame. Example with identity rotations: start at (1,0,0) and
        /// end at (3,0,0) give an inverse start at (-1,0,0) and a delta at (2,0,0).
        /// </summary>
        public static void Delta(in QTransform startTransform, in QTransform endTransform, out QTransform deltaTransform)
        {
            QTransform reverseStart;
            Invert(startTransform, out reverseStart);
            Multiply(endTransform, reverseStart, out deltaTransform);
        }

        //=====================================================================================================================

        public static Vector3 TransformCoordinate(Vector3 vec, QTransform transform)
        {
            TransformCoordinate(vec, transform, out var result);
            return result;
        }

        /// <summary>
        /// The world pose applies local first and then parent, so position = parent.Position +
        /// parent.Orientation * local.Position.
        /// </summary>
        public static void CalculateWorldTransform(in QTransform localTransform, in QTransform parent, out QTransform worldTransform)
        {
            Multiply(localTransform, parent, out worldTransform);
        }
        /// <summary>
        /// Solves world = local * parent for local as world * inverse(parent) through Delta;
        /// multiplying the result by parent gives world back.
        /// </summary>
        public static void CalculateLocalTransform(in QTransform worldTransform, in QTransform parent, out QTransform localTransform)
        {
            Delta(parent, worldTransform, out localTransform);
        }
        /// <summary>
        /// Solves the same relation for parent as inverse(local) * world, so local * result gives
        /// world back.
        /// </summary>
        public static void CalculateParentTransform(in QTransform worldTransform, in QTransform localTransform, out QTransform parent)
        {
            Invert(localTransform, out var invLocal);
            Multiply(invLocal, worldTransform, out parent);
        }

        public static QTransform CalculateWorldTransform(QTransform localTransform, QTransform parent)
        {
            QTransform worldTransform;
            CalculateWorldTransform(localTransform, parent, out worldTransform);
            return worldTransform;
        }
        public static QTransform CalculateLocalTransform(QTransform worldTransform, QTransform parent)
        {
            QTransform localTransform;
            CalculateLocalTransform(worldTransform, parent, out localTransform);
            return localTransform;
        }
        public static QTransform CalculateParentTransform(QTransform worldTransform, QTransform localTransform)
        {
            QTransform parent;
            CalculateParentTransform(worldTransform, localTransform, out parent);
            return parent;
        }

        /// <summary>
        /// These rotation-only counterparts use parent * local, which is the same orientation order
        /// that Multiply uses.
        /// </summary>
        public static void CalculateWorldTransform(in Quaternion localTransform, in Quaternion parent, out Quaternion worldTransform)
        {
            worldTransform = parent * localTransform;
        }
        public static void CalculateLocalTransform(in Quaternion worldTransform, in Quaternion parent, out Quaternion localTransform)
        {
            localTransform = Quaternion.Inverse(parent) * worldTransform;
        }
        public static void CalculateParentTransform(in Quaternion worldTransform, in Quaternion localTransform, out Quaternion parent)
        {
            parent = worldTransform * Quaternion.Inverse(localTransform);
        }
        public static Quaternion CalculateWorldTransform(Quaternion localTransform, Quaternion parent)
        {
            return parent * localTransform;
        }
        public static Quaternion CalculateLocalTransform(Quaternion worldTransform, Quaternion parent)
        {
            return Quaternion.Inverse(parent) * worldTransform;
        }
        public static Quaternion CalculateParentTransform(Quaternion worldTransform, Quaternion localTransform)
        {
            return worldTransform * Quaternion.Inverse(localTransform);
        }

        //=====================================================================================================================

        public static Vector3 TransformCoordinateInverse(Vector3 vec, QTransform transform)
        {
            TransformCoordinateInverse(vec, transform, out var result);
            return result;
        }

        /// <summary>
        /// Maps a point out of this pose's frame by rotating first and then adding Position.
        /// Example: with Position (1,0,0) and a 90 degree turn about Y, the point (0,0,1) rotates
        /// to (1,0,0) and then moves to (2,0,0).
        /// </summary>
        public static void TransformCoordinate(in Vector3 vec, in QTransform transform, out Vector3 result)
        {
            result = transform.Orientation * vec;
            result.x += transform.Position.x;
            result.y += transform.Position.y;
            result.z += transform.Position.z;
        }
        /// <summary>
        /// Undoes TransformCoordinate by running its steps in reverse order: subtract Position,
        /// then rotate by the inverse. Under the pose above, (2,0,0) returns to (0,0,1).
        /// </summary>
        public static void TransformCoordinateInverse(in Vector3 vec, in QTransform transform, out Vector3 result)
        {
            result.x = vec.x - transform.Position.x;
            result.y = vec.y - transform.Position.y;
            result.z = vec.z - transform.Position.z;
            result = Quaternion.Inverse(transform.Orientation) * result;
        }

        public static Vector3 TransformNormal(Vector3 vec, QTransform transform)
        {
            TransformNormal(vec, transform, out var result);
            return result;
        }
        public static Vector3 TransformNormalInverse(Vector3 vec, QTransform transform)
        {
            TransformNormalInverse(vec, transform, out var result);
            return result;
        }

        /// <summary>
        /// Directions only rotate and ignore Position, and since the pose has no scale, normals
        /// need no separate treatment.
        /// </summary>
        public static void TransformNormal(in Vector3 vec, in QTransform transform, out Vector3 result)
        {
            result = transform.Orientation * vec;
        }
        public static void TransformNormalInverse(in Vector3 vec, in QTransform transform, out Vector3 result)
        {
            result = Quaternion.Inverse(transform.Orientation) * vec;
        }

        //=====================================================================================================================

        public static QTransform Invert(QTransform transform)
        {
            Invert(transform, out var result);
            return result;
        }
        /// <summary>
        /// The rotation is inverted first and then reused to rotate the negated position, so result
        /// * transform and transform * result both give Identity. Example with identity rotation:
        /// Position (1,0,0) inverts to (-1,0,0).
        /// </summary>
        public static void Invert(in QTransform transform, out QTransform result)
        {
            result.Orientation = Quaternion.Inverse(transform.Orientation);
            result.Position = result.Orientation * transform.Position * -1;
        }

        //=====================================================================================================================

        public static void Multiply(in QTransform left, in QTransform right, out QTransform result)
        {
            // Left is expressed in right's frame: right rotates and offsets left's position, and
            // the orientations compose as right * left. The product is not commutative, so
            // swapping the operands gives a different pose.
            result.Position = right.Position + right.Orientation * left.Position;
            result.Orientation = right.Orientation * left.Orientation;
        }

        /// <summary>
        /// a * b applies a first and then b, following Multiply.
        /// </summary>
        public static QTransform operator *(QTransform left, QTransform right)
        {
            QTransform transform;
            Multiply(left, right, out transform);
            return transform;
        }

        /// <summary>
        /// Copies the world-space values at the moment of conversion, so later changes to the
        /// Transform are not reflected in the result.
        /// </summary>
        public static implicit operator QTransform(Transform transform)
        {
            return new QTransform(transform);
        }
        /// <summary>
        /// Quaternion and Vector3 convert implicitly to the Unity.Mathematics rotation and
        /// translation types that RigidTransform takes.
        /// </summary>
        public static implicit operator RigidTransform(QTransform transform)
        {
            return new RigidTransform(transform.Orientation, transform.Position);
        }
    }
}
