/*
 * Each frame turns the object about one local axis so that a chosen local direction points toward
 * a target point, which is the target's transform plus a local offset. CalculateTargetRotation
 * projects the target direction onto the plane perpendicular to the axis and returns the goal
 * rotation along with the signed angle that remains. Update then moves toward that goal at a speed
 * that eases off as the angle shrinks.
 */
using Rock.Unity;
using System;

namespace UnityEngine
{
    public class RotateTowardsSingleAxis : MonoBehaviour
    {
        [NotNull, SerializeField, Tooltip("Target towards which the watch are trying to orient")]
        private Transform m_target;

        [SerializeField, Tooltip("Local target offset")]
        private Vector3 m_localTargetOffset = Vector3.zero;

        [SerializeField, Tooltip("Angular speed in degrees per second")]
        private float m_maxAngularSpeed = 120;

        [SerializeField, Tooltip("At which angle to start slowing down")]
        private float m_slowDownAngle = 30;

        [SerializeField, Tooltip("Local axis around which to rotate")]
        private Vector3 m_rotationAxis = Vector3.forward;

        [SerializeField, Tooltip("Local direction which should point towards target")]
        private Vector3 m_pointDirection = Vector3.up;

        private void Update()
        {
            var rotation = CalculateTargetRotation(out var delta);

            // Speed scales linearly below m_slowDownAngle. With 30° and 120°/s, a 15° gap gives
            // 0.5 × 120 = 60°/s, a gap of 30° or more gives the full 120°/s, and at 0° the object
            // stops.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation,
                Mathf.InverseLerp(0, m_slowDownAngle, Mathf.Abs(delta)) * m_maxAngularSpeed * Time.deltaTime);
        }

        private Quaternion CalculateTargetRotation(out float deltaAngle)
        {
            var directionTowardsTarget =
                Vector3.Normalize(m_target.TransformPoint(m_localTargetOffset) - transform.position);

            // Disable rotation if along rotation axis
            var rotationAxis = transform.TransformDirection(m_rotationAxis);
            
            // A zero direction (target at this position) or one within about 8° of the axis (|dot|
            // ≥ 0.99) has no usable projection, so the current rotation is kept and the angle
            // reported is 0.
            if (directionTowardsTarget.sqrMagnitude > 0 &&
                Math.Abs(Vector3.Dot(directionTowardsTarget, rotationAxis)) < 0.99f)
            {
                // Find direction which line is pointing towards
                directionTowardsTarget = Vector3.Normalize(Vector3.Cross(
                    rotationAxis,
                    Vector3.Cross(directionTowardsTarget, rotationAxis)));

                var pointDirection = transform.TransformDirection(m_pointDirection);

                deltaAngle = Vector3.SignedAngle(pointDirection, directionTowardsTarget, rotationAxis);

                // Applying the world-space angle about the axis on top of the current rotation
                // gives the goal orientation.
                return Quaternion.AngleAxis(deltaAngle, rotationAxis) * transform.rotation;
            }

            deltaAngle = 0;

            return transform.rotation;
        }
    }
}
