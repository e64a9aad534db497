/*
 * Spins the object about one local axis at m_angularSpeed degrees per second, overwriting only
 * that Euler component each frame; m_axis must be 0, 1 or 2.
 */
using UnityEngine;

/// <summary>
///     Rotates local coordinate space around the selected axis.
/// </summary>
public class LocalRotation : MonoBehaviour
{
    [SerializeField]
    private float m_angularSpeed = 90;

    [SerializeField]
    [Tooltip("Rotation axis, 0: X, 1: Y, 2: Z")]
    private int m_axis;

    private float m_angle;

    private void Update()
    {
        m_angle += Time.deltaTime * m_angularSpeed;
        var euler = transform.localEulerAngles;
        euler[m_axis] = m_angle;
        transform.localEulerAngles = euler;
    }
}
