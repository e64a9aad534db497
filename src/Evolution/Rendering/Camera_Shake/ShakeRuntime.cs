/*
 * Each instance is one playing ShakeData. Every started instance sits in a static list, and
 * CalculateAll sums that list into position and rotation offsets for a listener. Start registers
 * an instance and resets its timing. Stop either removes it at once or only clears looping so the
 * timeline can run out. CleanFinished drops instances whose ShakeTime reports completion and
 * clears their data, which turns IsRunning false. The shake position follows the source Transform
 * while one is set, and otherwise stays at the last known position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
public class ShakeRuntime
{
    /// <summary>
    /// This list is shared by all instances. CalculateAll iterates it, and CleanFinished prunes it.
    /// </summary>
    private static readonly List<ShakeRuntime> m_activeShakes = new List<ShakeRuntime>();
    private ShakeData m_data;
    private Transform m_source;
    private Vector3 m_lastKnownPosition;
    private float m_strength = 1.0f;
    private bool m_looping;
    private ShakeTime m_time;

    public static ListReader<ShakeRuntime> ActiveShakes => m_activeShakes;
    public bool IsRunning => m_data != null;
    /// <summary>
    /// Looping needs a live source, so a shake started from a plain position never loops, and
    /// clearing m_source ends the loop.
    /// </summary>
    public bool IsLooping => m_looping && m_source != null;
    /// <summary>
    /// This reads m_data, so it is only valid while the shake is running.
    /// </summary>
    public float TotalLength => m_data.FadeInTime + m_data.Length + m_data.FadeOutTime;
    public float Strength { get => m_strength; set => m_strength = value; }
    public float NormalizedTime
    {
        get
        {
            if (m_data == null)
            {
                return 0;
            }
            // The result is -1..0 during the fade-in, 0..1 during the main phase and 1..2 during
            // the fade-out. When looping, this call can also move m_time.StartTime forward.
            return m_time.CalculateTime(Time.time, IsLooping, m_data.FadeInTime, m_data.Length, m_data.FadeOutTime);
        }            
    }
    public float Roughness
    {
        get
        {
            if (m_data == null)
            {
                return 0;
            }
            float normalizedTime;
            float fade;
            m_time.CalculateTime(Time.time, IsLooping, m_data.FadeInTime, m_data.Length, m_data.FadeOutTime, out normalizedTime, out fade);
            // Unlike CalculateShake, this value ignores the distance curves and reflects only the
            // timeline.
            return fade * m_data.Roughness * m_data.RoughnessOverTime.Evaluate(normalizedTime);
        }        
    }
    public float Magnitude
    {
        get
        {
            if (m_data == null)
            {
                return 0;
            }
            float normalizedTime;
            float fade;
            m_time.CalculateTime(Time.time, IsLooping, m_data.FadeInTime, m_data.Length, m_data.FadeOutTime, out normalizedTime, out fade);
            return fade * m_data.Magnitude * m_data.MagnitudeOverTime.Evaluate(normalizedTime);
        }
    }
    public void Start(ShakeData data, Vector3 position)
    {
        Start(data, null, position, false);
    }
    public void Start(ShakeData data, Transform source, bool looping)
    {
        // source.position is read here, so source must not be null.
        Start(data, source, source.position, looping);
    }
    private void Start(ShakeData data, Transform source, Vector3 position, bool looping)
    {
        if (data == null)
        {
            Debug.LogWarning("Running shake with no data");
            return;
        }
        // Pruning first clears m_data on this instance if it had finished, so the IsRunning check
        // re-adds it exactly once. An instance that is still running stays in the list and is not
        // added twice.
        CleanFinished();
        if (!IsRunning)
        {
            m_activeShakes.Add(this);
        }
        m_data = data;
        m_lastKnownPosition = position;
        m_source = source;
        // The random offset starts each instance at a different point in the noise, so shakes
        // started together do not move in lockstep.
        m_time.Init(Time.time, UnityEngine.Random.value);
        m_looping = looping;
    }
    /// <summary>
    /// A soft stop only ends looping. The shake then plays through its fade-out until CleanFinished
    /// removes it, so for a shake that is not looping it changes nothing.
    /// </summary>
    public void Stop(bool immediateStop = false)
    {
        if (immediateStop)
        {
            m_activeShakes.Remove(this);
            m_source = null;
            m_data = null;
        }
        else
        {
            m_looping = false;
        }
    }
    public static void CalculateAll(
        Vector3 listenerPosition, 
        out Vector3 positionOffset, out Vector3 rotationEulerOffset)
    {
        positionOffset = Vector3.zero;
        rotationEulerOffset = Vector3.zero;
        Vector3 tmpPositionOffset, tmpRotationEulerOffset;
        foreach(var shake in m_activeShakes)
        {
            shake.Calculate(listenerPosition, out tmpPositionOffset, out tmpRotationEulerOffset);
            positionOffset += tmpPositionOffset;
            rotationEulerOffset += tmpRotationEulerOffset;
        }
        // Pruning runs after the loop, because removing entries during the foreach would
        // invalidate the enumerator.
        CleanFinished();
    }
    private static void CleanFinished()
    {
        m_activeShakes.RemoveAll(s => ShouldRemove(s));
    }
    private static bool ShouldRemove(ShakeRuntime shake)
    {
        // This reads m_data, so every listed entry must have data. Stop(true) keeps that rule by
        // removing the entry before it clears the data.
        if (shake.m_time.HasFinished(Time.time, shake.IsLooping, shake.m_data.FadeInTime, shake.m_data.Length, shake.m_data.FadeOutTime))
        {
            shake.m_data = null;
            shake.m_source = null;
            return true;
        }
        return false;
    }

    public void Calculate(Vector3 listenerPosition, out Vector3 positionOffset, out Vector3 rotationEulerOffset)
    {
        if (m_source != null)
        {
            m_lastKnownPosition = m_source.position;
        }
        float distance = Vector3.Distance(m_lastKnownPosition, listenerPosition);
        // m_time is passed by ref so that the accumulator and any loop-adjusted StartTime persist
        // between frames.
        var shake = m_data.CalculateShake(distance, m_strength, Time.time, IsLooping, ref m_time);
        // One noise vector feeds both outputs and is scaled per axis by the two influence vectors.
        positionOffset = Vector3.Scale(shake, m_data.PositionInfluence);
        rotationEulerOffset = Vector3.Scale(shake, m_data.RotationInfluence);
    }
}
