/*
 * Each frame, this sets a WindZone's main wind strength from the summed shake position offset at
 * this object's position. Offsets below MinShakeRequired give no wind, and larger offsets are
 * scaled and clamped to [MinMagnitude, MaxMagnitude]. The CalculateAll call also prunes finished
 * shakes.
 */
using UnityEngine;
public class ShakeWindZone : MonoBehaviour
{
    public WindZone Target;
    public float MinMagnitude;
    public float MagnitudeScale = 1.0f;
    public float MaxMagnitude = 1.0f;
    public float MinShakeRequired = 0.01f;
    private void Update()
    {
        ShakeRuntime.CalculateAll(transform.position, out var offset, out var _);
        float magnitude = offset.magnitude;
        if (magnitude < MinShakeRequired)
        {
            magnitude = 0;
        }
        else
        {
            magnitude = Mathf.Clamp(magnitude * MagnitudeScale, MinMagnitude, MaxMagnitude);
        }
        Target.windMain = magnitude;
    }
}
