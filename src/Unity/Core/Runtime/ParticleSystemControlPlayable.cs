/*
 * Timeline behaviour that drives the ParticleSystem stored as the output's user data. On play, it
 * optionally activates the GameObject, clears the particles when Restart is set, and plays. On
 * pause, it optionally deactivates the GameObject and then applies StopBehaviour. IncludeChildren
 * is passed to every particle system call.
 */
using System;
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Timeline playable class for controlling particle system behaviour.
/// </summary>
[Serializable]
public class ParticleSystemControlPlayable : PlayableBehaviour
{
    public enum StopAction
    {
        /// <summary>
        /// With None, no pause or stop call is made, so the system keeps its current state.
        /// </summary>
        None,
        Pause,
        Stop,
        StopAndClear,
    }

    [Header("Start"), Tooltip("Activate particle system GameObject when clip starts")]
    public bool Activate = true;

    [Tooltip("Restart particle system playback when clip is started")]
    public bool Restart = false;
    
    [Header("End"), Tooltip("Deactivate particle system GameObject when clip ends")]
    public bool Deactivate = false;

    [Tooltip("Deactivate particle system GameObject when clip stops")]
    public StopAction StopBehaviour = StopAction.Stop;

    [Header("Misc"), Tooltip("Include child particle systems")]
    public bool IncludeChildren = true;

    public override void OnBehaviourPlay(Playable playable, FrameData info)
    {
        // A missing binding yields null, and then nothing is done.
        ParticleSystem particleSystem = (ParticleSystem)info.output.GetUserData();

        if (particleSystem == null)
            return;

        if (Activate)
            particleSystem.gameObject.SetActive(true);

        // Clearing before Play makes the clip start with no leftover particles.
        if (Restart)
            particleSystem.Clear(IncludeChildren);

        particleSystem.Play(IncludeChildren);
    }

    public override void OnBehaviourPause(Playable playable, FrameData info)
    {
        ParticleSystem particleSystem = (ParticleSystem)info.output.GetUserData();

        if (particleSystem == null)
            return;

        // Deactivation happens before the stop action runs.
        if (Deactivate)
            particleSystem.gameObject.SetActive(false);

        if (StopBehaviour == StopAction.Pause)
            particleSystem.Pause(IncludeChildren);
        else if (StopBehaviour == StopAction.Stop)
            particleSystem.Stop(IncludeChildren, ParticleSystemStopBehavior.StopEmitting);
        else if (StopBehaviour == StopAction.StopAndClear)
            particleSystem.Stop(IncludeChildren, ParticleSystemStopBehavior.StopEmittingAndClear);
    }
}
