/*
 * Per-shake timing state. It maps the current time to a phase value: -1..0 for the fade-in, 0..1
 * for the main part and 1..2 for the fade-out. For looping shakes it wraps StartTime, and it keeps
 * an accumulator that advances at a roughness-scaled rate to drive noise sampling.
 */
using UnityEngine;
public struct ShakeTime
{
    public float StartTime;
    public float Accumulator;
    public float LastUpdateTime;

    public void Init(float currentTime, float randomOffset = 0.0f)
    {
        StartTime = currentTime;
        Accumulator = currentTime + randomOffset;
        LastUpdateTime = currentTime;
    }
    public bool HasFinished(float currentTime, bool isLooping, float fadeInLength, float mainLength, float fadeOutLength)
    {
        // A looping shake never finishes. The strict comparison still counts the exact end time as
        // running.
        return !isLooping && currentTime > StartTime + fadeInLength + mainLength + fadeOutLength;
    }
    public void CalculateTime(float currentTime, bool isLooping, float fadeInLength, float mainLength, float fadeOutLength, out float normalizedTime, out float fade)
    {
        normalizedTime = CalculateTime(currentTime, isLooping, fadeInLength, mainLength, fadeOutLength);
        fade = 1;
        if (normalizedTime < 0)
        {
            // Outside the main phase the time curves are pinned to an end and fade carries the
            // ramp. For example, a phase of -0.25 gives fade 0.75 at time 0, and a phase of 1.5
            // gives fade 0.5 at time 1.
            fade = normalizedTime + 1;
            normalizedTime = 0;
        }
        else if (normalizedTime > 1)
        {
            fade = 2 - normalizedTime;
            normalizedTime = 1;
        }
    }
    public float CalculateTime(float currentTime, bool isLooping, float fadeInLength, float mainLength, float fadeOutLength)
    {
        if (isLooping && currentTime > StartTime + fadeInLength)
        {
            if (mainLength > 0)
            {
                // Looping moves StartTime so that the elapsed time stays inside the main phase.
                // The fade-in therefore plays once and the fade-out is never reached. For example,
                // with fadeIn 1, main 5, StartTime 0 and time 13: Repeat(12, 5) is 2, StartTime
                // becomes 10, the elapsed time is 3, and the result is (3 - 1) / 5 = 0.4.
                StartTime = currentTime - fadeInLength - Mathf.Repeat(currentTime - StartTime - fadeInLength, mainLength);
            }
            else
            {
                StartTime = currentTime - fadeInLength;
            }
        }
        float currentLength = currentTime - StartTime;
        // A phase of zero length is skipped, so its division never runs.
        if (fadeInLength > 0 && currentLength < fadeInLength)
        {
            return -1 + currentLength / fadeInLength;
        }
        else if (mainLength > 0 && currentLength < fadeInLength + mainLength)
        {
            return (currentLength - fadeInLength) / mainLength;
        }
        if (fadeOutLength > 0)
        {
            return 1 + Mathf.Clamp01((currentLength - fadeInLength - mainLength) / fadeOutLength);
        }
        // Without a fade-out, any time past the main phase returns 0.
        return 0;
    }
    public void Update(float currentTime, float roughness)
    {
        // The accumulator is a noise coordinate. It grows with elapsed time scaled by roughness,
        // so a roughness of 0 freezes the noise.
        Accumulator += (currentTime - LastUpdateTime) * roughness;
        LastUpdateTime = currentTime;
    }
}
