using UnityEngine;

/// <summary>
/// Helpers reading the shape of animation curves.
/// </summary>
public static class AnimationCurves
{
    /// <summary>
    /// Returns the time of the last key, 0 when there are no keys.
    /// </summary>
    public static float LastKeyTime(Keyframe[] keys)
    {
        return keys != null && keys.Length > 0 ? keys[keys.Length - 1].time : 0f;
    }

    /// <summary>
    /// Returns whether the curve holds its last value after the last key.
    /// </summary>
    public static bool IsClamped(AnimationCurve curve)
    {
        return curve.postWrapMode != WrapMode.Loop && curve.postWrapMode != WrapMode.PingPong;
    }
}
