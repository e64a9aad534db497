/*
 * Stores a pose relative to a parent Transform. World position and rotation are recomputed from
 * the parent's current transform on every read, so they track the parent as it moves.
 */
using System.Runtime.InteropServices;
using Unity.Mathematics;
using UnityEngine;

namespace Rock
{
    [StructLayout(LayoutKind.Sequential)]
    [System.Serializable]
    public struct RelativeTransform
    {
        public Transform Parent;
        public QTransform LocalTransform;

        public Vector3 WorldPosition => Parent.TransformPoint(LocalTransform.Position);
        /// <summary>
        /// Applies the local orientation first and then the parent's rotation, matching how
        /// TransformPoint maps the position.
        /// </summary>
        public Quaternion WorldRotation => Parent.rotation * LocalTransform.Orientation;

        public RelativeTransform(Transform parent, in QTransform localTransform)
        {
            this.Parent = parent;
            this.LocalTransform = localTransform;
        }
    }
}
