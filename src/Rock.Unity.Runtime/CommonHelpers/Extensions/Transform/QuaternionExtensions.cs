/*
 * Extension helpers that split a rotation into an angle and a unit axis, and give the forward,
 * right and up directions after the rotation.
 */
using System;

namespace UnityEngine
{
    public static class QuaternionExtensions
    {
        /// <summary>Angle in degrees (0..360) and unit axis of the rotation; the x axis for no rotation.</summary>
        public static void Decompose(this Quaternion rotation, out float angleDeg, out Vector3 axis)
        {
            var q = Quaternion.Normalize(rotation);
            // Clamping keeps Acos from getting a w that drifted just past ±1 after normalization,
            // which would give NaN.
            var w = Mathf.Clamp(q.w, -1f, 1f);
            angleDeg = 2f * (float)Math.Acos(w) * Mathf.Rad2Deg;
            var sinHalf = (float)Math.Sqrt(1f - w * w);
            // Near zero rotation, sin of the half angle is close to zero and the division would
            // blow up. For example, identity has w = 1, so its angle is 0 and it gets the x axis.
            axis = sinHalf < 1e-6f ? Vector3.right : new Vector3(q.x, q.y, q.z) / sinHalf;
        }

        public static Vector3 GetForward(this Quaternion rotation) => rotation * Vector3.forward;
        public static Vector3 GetRight(this Quaternion rotation) => rotation * Vector3.right;
        public static Vector3 GetUp(this Quaternion rotation) => rotation * Vector3.up;
    }
}
