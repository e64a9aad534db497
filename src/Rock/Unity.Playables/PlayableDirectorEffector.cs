/*
 * Drives a PlayableDirector: enabling plays, disabling stops, and time maps to the director's
 * time. It counts as enabled only in the Playing state, so a paused director reports false.
 */
using UnityEngine.Playables;
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/PlayableDirector")]
public class PlayableDirectorEffector : PlayableEffector<PlayableDirector>
{
    public override bool IsEnabled(Object target) => ((PlayableDirector)target).state == PlayState.Playing;

    public override void Enable(Object target, bool enable)
    {
        if (enable) ((PlayableDirector)target).Play();
        else ((PlayableDirector)target).Stop();
    }

    public override double GetTime(Object target) => ((PlayableDirector)target).time;
    public override void SetTime(Object target, double time) => ((PlayableDirector)target).time = time;
}
