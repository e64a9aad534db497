/*
 * A ScriptableObject asset that holds the tuning for one camera shake and turns a listener's
 * distance and the current time into a 3D noise offset. ShakeRuntime calls CalculateShake every
 * frame and passes its ShakeTime by ref. Each call advances that struct's accumulator, so
 * successive calls move along the Perlin noise and do not resample one point. The editor button
 * plays the asset once on the main camera through a new runtime.
 */
using Rock.Unity;
using UnityEngine;
[CreateAssetMenu(menuName = "Shake")]
public class ShakeData : ScriptableObject
{
    [Tooltip("The intensity of the shake, how big is the shake")]
    public float Magnitude = 0.6f;
    [Tooltip("Roughness of the shake, how \"fast\" it shakes")]
    public float Roughness = 3.5f;
    [Tooltip("How much influence this shake has over the local position axes of the camera")]
    public Vector3 PositionInfluence = Vector3.one;
    [Tooltip("How much influence this shake has over the local rotation axes of the camera")]
    public Vector3 RotationInfluence = Vector3.one;
    [Tooltip("Fade-in time in seconds")]
    public float FadeInTime;
    [Tooltip("Fade-out time in seconds")]
    public float FadeOutTime;
    [Tooltip("Length of the main shake (wihout fade in/out) in seconds when played once")]
    public float Length = 5.0f;
    [Tooltip("Maximum shake distance")]
    public float MaxDistance = 100.0f;
    [Tooltip("Magnitude over distance")]
    [Height(24)] public AnimationCurve MagnitudeOverDistance = AnimationCurve.Linear(0.0f, 1.0f, 1.0f, 0.0f);
    [Tooltip("Roughness over distance")]
    [Height(24)] public AnimationCurve RoughnessOverDistance = AnimationCurve.Constant(0, 1f, 1f);
    [Tooltip("Magnitude over time for main shake")]
    [Height(24)] public AnimationCurve MagnitudeOverTime = AnimationCurve.Constant(0, 1f, 1f);
    [Tooltip("Roughness over time for main shake")]
    [Height(24)] public AnimationCurve RoughnessOverTime = AnimationCurve.Constant(0, 1f, 1f);
    /// <summary>
    /// Beyond MaxDistance the method returns zero before touching timeState, so the noise
    /// accumulator does not advance while the listener is out of range. Otherwise roughness and
    /// magnitude are each a product of fade, base value, distance curve and time curve. For
    /// example, with the defaults, distance 50 and fade 1: normalizedDistance is 0.5, the linear
    /// curve gives 0.5, and magnitude is 0.6 * 0.5 = 0.3.
    /// </summary>
    public Vector3 CalculateShake(float distance, float strength, float currentTime, bool isLooping, ref ShakeTime timeState)
    {
        if (distance > MaxDistance)
        {
            return Vector3.zero;
        }
        float normalizedTime;
        float fade;
        float normalizedDistance = distance / MaxDistance;
        timeState.CalculateTime(currentTime, isLooping, FadeInTime, Length, FadeOutTime, out normalizedTime, out fade);
        float roughness = fade * Roughness *
            RoughnessOverDistance.Evaluate(normalizedDistance) *
            RoughnessOverTime.Evaluate(normalizedTime);
        float magnitude = fade * Magnitude * 
            MagnitudeOverDistance.Evaluate(normalizedDistance) * 
            MagnitudeOverTime.Evaluate(normalizedTime);
        // This must run after roughness is known, because the accumulator advances by elapsed time
        // times roughness. A higher roughness therefore scrolls faster through the noise.
        timeState.Update(currentTime, roughness);
        Vector3 shake;
        // PerlinNoise gives values around 0..1, and subtracting 0.5 centres each axis on zero.
        // Each axis samples a different line through the noise field, so the axes do not move
        // together.
        shake.x = Mathf.PerlinNoise(timeState.Accumulator, 0.0f) - 0.5f;
        shake.y = Mathf.PerlinNoise(0.0f, timeState.Accumulator) - 0.5f;
        shake.z = Mathf.PerlinNoise(timeState.Accumulator, timeState.Accumulator) - 0.5f;
        return shake * magnitude * strength;
    }

    [Button(ButtonFlags.PlayModeDelayed)]
    private void PlayAtMainCamera()
    {
        // Start registers the runtime in the shared active list, so it keeps playing without a
        // reference held here. Passing false means it never loops.
        var runtime = new ShakeRuntime();
        runtime.Start(this, Camera.main.transform, false);
    }
}
