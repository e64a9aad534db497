/*
 * Controls a ParticleSystem, with its children when WithChildren is set. Enabling plays it,
 * disabling stops emission while live particles finish, and time is set either by resimulation or
 * by direct assignment.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Effector/ParticleSystem")]
public class ParticleSystemEffector : PlayableEffector<ParticleSystem>
{
    public bool WithChildren = true;
    public bool ResimulateOnSetTime;

    public override string Validate(Object target)
    {
        return base.Validate(target);
    }

    public override bool IsEnabled(Object target) => ((ParticleSystem)target).isPlaying;

    public override void Enable(Object target, bool enable)
    {
        if (enable) ((ParticleSystem)target).Play(WithChildren);
        else ((ParticleSystem)target).Stop(WithChildren, ParticleSystemStopBehavior.StopEmitting);
    }

    public override double GetTime(Object target) => ((ParticleSystem)target).time;
    public override void SetTime(Object target, double time)
    {
        // Simulate with restart set to true rebuilds the particles from time zero up to the
        // requested time.
        if (ResimulateOnSetTime)
        {
            ((ParticleSystem)target).Simulate((float)time, WithChildren, true);
        }
        else
        {
            var ps = (ParticleSystem)target;
            // A system that is not playing is paused before its time is written.
            if (!ps.isPlaying)
                ps.Pause(WithChildren);
            ps.time = (float)time;
        }
    }

}
