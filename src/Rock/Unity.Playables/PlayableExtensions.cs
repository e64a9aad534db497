/*
 * Extension helpers for Playables: shared notifications and a shared finished callback, restart
 * and stop by time, looping by duration, and animation clip playables sized by their looping
 * setting.
 */
using System.Linq;
using UnityEngine.Playables;
using UnityEngine.Animations;
using UnityEngine;
using System;

public static class PlayableExtensions
{
    public static Notification NotificationStarted = new Notification("Started");
    public static Notification NotificationPaused = new Notification("Stopped");
    public static Notification NotificationFinished = new Notification("Finished");
    /// <summary>
    /// One shared instance sends the Finished notification for both the forward end and the reverse
    /// end.
    /// </summary>
    public static PlayableFinishedCallback FinishedCallback = new PlayableFinishedCallback(NotificationFinished, NotificationFinished);


    public static void Restart<T>(this T playable) where T : struct, IPlayable
    {
        playable.SetTime(0.0);
        playable.Play();
    }
    public static void Stop<T>(this T playable) where T : struct, IPlayable
    {
        playable.Pause();
        playable.SetTime(0.0);
    }


    public static void EnableLooping<T>(this T playable) where T : struct, IPlayable
    {
        playable.SetDuration(double.MaxValue);
    }
    public static void DisableLooping<T>(this T playable, double loopLength) where T : struct, IPlayable
    {
        // Ends at the next whole loop, with at least one loop: time 5.2 with length 2 gives
        // ceil(2.6) = 3, so the duration is 6.
        playable.SetDuration(Math.Max(1, Math.Ceiling(playable.GetTime() / loopLength)) * loopLength);
    }

    public static AnimationClipPlayable CreatePlayable(this AnimationClip clip, PlayableGraph graph) => CreatePlayable(clip, graph, clip.isLooping);

    public static AnimationClipPlayable CreatePlayable(this AnimationClip clip, PlayableGraph graph, bool looping)
    {
        var playable = AnimationClipPlayable.Create(graph, clip);
        // A non-looping clip gets its own length as its duration, so playback ends.
        if (!looping) playable.SetDuration(clip.length);
        return playable;
    }
}
