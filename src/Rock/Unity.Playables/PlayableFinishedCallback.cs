/*
 * Script playable behaviour that wraps one input and pushes a notification when playback crosses
 * the input's end going forward, or its start going backward. Create connects the input, copies
 * its duration and passes time changes on to it.
 */
using UnityEngine.Playables;

public class PlayableFinishedCallback : PlayableBehaviour
{
    public readonly Notification Finished;
    public readonly Notification FinishedReverse;


    public PlayableFinishedCallback() : base()
    {
    }

    public PlayableFinishedCallback(Notification finished, Notification finishedReverse) : base()
    {
        Finished = finished;
        FinishedReverse = finishedReverse;
    }


    public static ScriptPlayable<PlayableFinishedCallback> Create(PlayableGraph graph, Playable input, PlayableFinishedCallback sharedBehaviour)
    {
        var handle = ScriptPlayable<PlayableFinishedCallback>.Create(graph, sharedBehaviour, 1);
        handle.ConnectInput(0, input, 0, 1f);
        handle.SetDuration(input.GetDuration());
        handle.SetPropagateSetTime(true);
        return handle;
    }

    /// <summary>
    /// Returning this makes every playable created from a template share that one instance.
    /// </summary>
    public override object Clone() => this;

    public override void PrepareFrame(Playable playable, FrameData info)
    {
        if (info.evaluationType == FrameData.EvaluationType.Playback && info.effectiveWeight > 0f)
        {
            var input = playable.GetInput(0);
            double speed = info.effectiveSpeed;
            double localTime = input.GetTime();
            double duration = speed > 0 ? input.GetDuration() : 0d;
            double nextLocalTime = localTime + info.deltaTime * speed;

            // Example: duration 2, time 1.98, delta 0.033 and speed 1 give 2.013, so Finished is
            // pushed once. In reverse the duration is 0, so crossing zero pushes FinishedReverse.
            if (Finished != null && speed > 0 && localTime < duration && nextLocalTime >= duration)
                info.output.PushNotification(playable, Finished);
            else if (FinishedReverse != null && speed < 0 && localTime > duration && nextLocalTime <= duration)
                info.output.PushNotification(playable, FinishedReverse);
        }
    }
}
