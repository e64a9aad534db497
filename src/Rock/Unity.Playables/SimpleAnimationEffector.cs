/*
 * Drives a SimpleAnimation: enabling plays, disabling stops, and enabled means IsPlaying. Time is
 * passed through and narrowed to float on write.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/SimpleAnimation")]
public class SimpleAnimationEffector : PlayableEffector<SimpleAnimation>
{
    public override bool IsEnabled(Object target) => ((SimpleAnimation)target).IsPlaying;

    public override void Enable(Object target, bool enable)
    {
        if (enable) ((SimpleAnimation)target).Play();
        else ((SimpleAnimation)target).Stop();
    }

    public override double GetTime(Object target) => ((SimpleAnimation)target).Time;
    public override void SetTime(Object target, double time) => ((SimpleAnimation)target).Time = (float)time;
}
