using UnityEngine;
using JetBrains.Annotations;
using UnityEngine.Experimental.Animations;
using UnityEngine.Playables;
using Rock.Unity;
#if UNITY_EDITOR
using UnityEditor;
#else
using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
#endif

/// <summary>
/// Speed up and slow down advanced for AnimationClipPlayables
/// </summary>
public class AnimationSpeedController : MonoBehaviour
{
    /// <summary>
    /// X = time (0..1), will be scaled to animation speed up duration
    /// Y = speed (0..1), will be normalized
    /// </summary>
    [SerializeField]
    private AnimationCurve m_speedUp = AnimationCurve.EaseInOut(0, 0, 1, 1);

    /// <summary>
    /// X = time (0..1), will be scaled to animation speed down duration
    /// Y = speed (0..1), will be normalized
    /// </summary>
    [SerializeField]
    private AnimationCurve m_slowDown = AnimationCurve.EaseInOut(0, 1, 1, 0);

    [NotNull] [SerializeField] private SimpleAnimation m_animation;

    [SerializeField] [Tooltip("Duration of slowdown when finishing current animation loop, zero to disable")]
    private float m_stoppingTime;

    private bool m_speedingUp;
    private float m_time;
    private float m_animationStopTime;
    private Keyframe[] m_speedUpKeys;
    private Keyframe[] m_slowDownKeys;

    private void OnValidate()
    {
        m_speedUpKeys = m_speedUp.keys;
        m_slowDownKeys = m_slowDown.keys;
    }

    private void Awake()
    {
        m_speedUpKeys = m_speedUp.keys;
        m_slowDownKeys = m_slowDown.keys;
    }

    private void Update()
    {
        m_time += Time.deltaTime;

        Evaluate();
    }

    private void Evaluate()
    {
        float speed;

        if (!m_speedingUp && m_stoppingTime > 0 && TryGetSlowDownSpeed(out speed))
        {
            enabled = speed > 0;
        }
        else
        {
            var curve = m_speedingUp ? m_speedUp : m_slowDown;
            var keys = m_speedingUp ? m_speedUpKeys : m_slowDownKeys;

            enabled = EvaluateSpeedCurve(curve, keys, m_time, m_speedingUp ? 1 : 0, out speed) ||
                      (!m_speedingUp && m_stoppingTime > 0);
        }

        m_animation.enabled = true;

        if (m_animation.Playable.IsValid())
            m_animation.Playable.SetSpeed(speed);

        m_animation.enabled = enabled || speed != 0;
    }

    private bool TryGetSlowDownSpeed(out float speed)
    {
        var key = m_slowDownKeys[m_slowDownKeys.Length - 1];

        if (m_time < key.time)
        {
            speed = 1;
            return false;
        }

        var breakTime = key.value * 0.5f * m_stoppingTime;

        if (m_animationStopTime == 0)
        {
            m_animationStopTime = Mathf.CeilToInt(((float)m_animation.Time) / m_animation.ClipLength) *
                                  m_animation.ClipLength;
        }

        var timeToAnimationStop = m_animationStopTime - (float)m_animation.Time;
        if (timeToAnimationStop > breakTime)
        {
            speed = key.value;
        }
        else
        {
            speed = timeToAnimationStop > 0 ? key.value * timeToAnimationStop / breakTime : 0;
        }

        return true;
    }

    public void ResetState()
    {
        if (m_animation.Playable.IsValid())
        {
            m_animation.Playable.SetTime(0);
            m_animation.Graph.Evaluate();
        }
    }

    public void SetState(bool speedingUp, float normalizedTime)
    {
        m_animationStopTime = 0;

        m_speedingUp = speedingUp;
        m_time = normalizedTime * AnimationCurves.LastKeyTime(m_speedingUp ? m_speedUpKeys : m_slowDownKeys);

        Evaluate();
    }

    [Button(ButtonFlags.AlwaysDelayed)]
    public void StartUp()
    {
        SetState(true, 0);
    }

    [Button(ButtonFlags.AlwaysDelayed)]
    public void StopDown()
    {
        SetState(false, 0);
    }

    private static bool EvaluateSpeedCurve(AnimationCurve curve, Keyframe[] keys, float time, float defaultSpeed,
        out float speed)
    {
        if (curve.length > 0)
        {
            speed = curve.Evaluate(time);
            return time < AnimationCurves.LastKeyTime(keys) || !AnimationCurves.IsClamped(curve);
        }
        else
        {
            speed = defaultSpeed;
            return false;
        }
    }
}
