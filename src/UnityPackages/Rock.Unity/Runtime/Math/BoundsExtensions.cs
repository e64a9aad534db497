/*
 * Bounds helpers. Encapsulate grows a box to hold all eight corners of another box after a matrix
 * transform. Transform uses that with the Empty box to get an axis-aligned box around a
 * transformed box. Contains tests whether one box already covers another.
 */
using System.Runtime.CompilerServices;
using Unity.Mathematics;
using UnityEngine;

namespace UnityEngine
{
    public static class BoundsExtensions
    {
        /// <summary>
        /// The size is float.MinValue on each axis, so min lies far above max. The first point
        /// encapsulated therefore becomes both min and max, and the box collapses onto it.
        /// </summary>
        public static readonly Bounds Empty = new(Vector3.zero, Vector3.one * float.MinValue);
        
        public static Bounds Encapsulate(this Bounds bounds, Bounds otherBounds, Matrix4x4 otherBoundsTransform)
        {
            // Bounds is a struct, so these calls grow the local copy that is returned, not the
            // caller's value. Transforming all eight corners keeps rotated or skewed boxes fully
            // covered.
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.min.x, otherBounds.min.y, otherBounds.min.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.min.x, otherBounds.min.y, otherBounds.max.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.min.x, otherBounds.max.y, otherBounds.min.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.min.x, otherBounds.max.y, otherBounds.max.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.max.x, otherBounds.min.y, otherBounds.min.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.max.x, otherBounds.min.y, otherBounds.max.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.max.x, otherBounds.max.y, otherBounds.min.z)));
            bounds.Encapsulate(otherBoundsTransform.MultiplyPoint(new Vector3(otherBounds.max.x, otherBounds.max.y, otherBounds.max.z)));
            return bounds;
        }
        
        /// <summary>
        /// For example, a unit box at the origin rotated 45° about y gives a box about 1.414 wide
        /// in x and z and 1 tall.
        /// </summary>
        public static Bounds Transform(this Bounds bounds, Matrix4x4 transform) => Encapsulate(Empty, bounds, transform);
        
        public static bool Contains(this Bounds bounds, Bounds otherBounds)
        {
            Bounds compBounds = bounds;
            compBounds.Encapsulate(otherBounds);
            // Encapsulating leaves the box unchanged only when otherBounds already lies inside it,
            // so equality of center and extents stands for containment.
            return compBounds == bounds;
        }
    }
}
