/*
 * Drives an AudioSource as a playable target. Enabling plays it, disabling stops it only when
 * KeepPlaying is off, and time maps to the source's playback position.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/AudioSource")]
public class AudioSourceEffector : PlayableEffector<AudioSource>
{
    [Tooltip("Keep audio source playing when Disable is called")]
    public bool KeepPlaying = true;

    public override bool IsEnabled(Object target) => ((AudioSource)target).isPlaying;

    public override void Enable(Object target, bool enable)
    {
        if (enable) ((AudioSource)target).Play();
        else if (!KeepPlaying) ((AudioSource)target).Stop();
    }

    public override double GetTime(Object target) => ((AudioSource)target).time;
    public override void SetTime(Object target, double time)
    {
        var t = (AudioSource)target;
        // Clamps below the clip length: 5 on a 2 s clip becomes 1.999, and without a clip the time
        // becomes 0.
        t.time = Mathf.Min(t.clip != null ? (t.clip.length - 0.001f) : 0f, (float)time);
    }
}
