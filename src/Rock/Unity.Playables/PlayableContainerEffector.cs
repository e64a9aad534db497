/*
 * Drives a PlayableContainer. Enabling toggles the component, but the enabled state it reports is
 * the IsPlaying flag; time is read and written directly.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/PlayableContainer")]
public class PlayableContainerEffector : PlayableEffector<PlayableContainer>
{
    public override bool IsEnabled(Object target) => ((PlayableContainer)target).IsPlaying;

    public override void Enable(Object target, bool enable) => ((PlayableContainer)target).enabled = enable;

    public override double GetTime(Object target) => ((PlayableContainer)target).Time;
    public override void SetTime(Object target, double time) => ((PlayableContainer)target).Time = time;
}
