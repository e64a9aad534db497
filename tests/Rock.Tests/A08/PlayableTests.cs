/*
 * Tests SimpleAnimation, PlayableFinishedCallback, the playable helper extensions and
 * AnimationSpeedController by stepping simulated frames through Host.Frame and Host.Frames and
 * then checking times, durations and enabled flags. MakeAnimation builds a configured
 * SimpleAnimation and is shared with EffectorTests. SlowingDown prepares a controller that is
 * already braking, for the two stopping-time tests. The finished-callback and helper tests build a
 * PlayableGraph by hand with a script output.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Animations;
using UnityEngine.Playables;
using Xunit;

namespace Rock.Tests
{
    public class PlayableTests
    {
        /// <summary>
        /// Records each notification in arrival order so a test can compare the exact sequence.
        /// </summary>
        class Receiver : INotificationReceiver
        {
            public readonly List<INotification> Got = new List<INotification>();
            public void OnNotify(Playable origin, INotification notification, object context) => Got.Add(notification);
        }

        /// <summary>
        /// The object is deactivated while the animator and clip fields are set and then
        /// reactivated, so activation happens only once both are in place.
        /// </summary>
        internal static SimpleAnimation MakeAnimation(float length, bool looping, GameObject go = null)
        {
            go = go ?? new GameObject("anim");
            go.SetActive(false);
            var clip = new AnimationClip { length = length, isLooping = looping };
            var anim = go.AddComponent<SimpleAnimation>().Set("m_animator", go.AddComponent<Animator>()).Set("m_clip", clip);
            go.SetActive(true);
            return anim;
        }

        [Fact]
        public void SimpleAnimationPlaysItsClipStopsAtTheEndAndFiresFinishedOnce()
        {
            Host.Reset();
            var anim = MakeAnimation(1f, false);
            int finished = 0;
            anim.Finished += a => finished++;
            Assert.True(anim.IsPlaying);
            // A non-looping clip's duration equals its length.
            Assert.Equal(1.0, anim.Duration);

            // Five 0.1 s frames give 0.5 s, which is half of the 1 s clip.
            Host.Frames(5, 0.1f);
            Assert.Equal(0.5, anim.Time, 5);
            Assert.Equal(0.5f, anim.NormalizedTime, 4);

            // Ten more frames would reach 1.5 s; playback must stop at 1.0 and Finished must fire
            // exactly once.
            Host.Frames(10, 0.1f);
            Assert.False(anim.IsPlaying);
            Assert.Equal(1, finished);
            Assert.Equal(1.0, anim.Time, 5);

            anim.Restart();
            Assert.Equal(0.0, anim.Time);
            Assert.True(anim.IsPlaying);
        }

        [Fact]
        public void SimpleAnimationLoopsForeverResetsOnDisableAndDestroysItsGraph()
        {
            Host.Reset();
            var anim = MakeAnimation(1f, true);
            // A looping clip reports float.MaxValue as its duration, and after 30 frames of 0.1 s
            // its Time reads 3.0 rather than wrapping.
            Assert.Equal(float.MaxValue, anim.Duration);
            Host.Frames(30, 0.1f);
            Assert.True(anim.IsPlaying);
            Assert.Equal(3.0, anim.Time, 4);

            // Disabling stops playback and resets time to 0; the 0.25 set while disabled is
            // discarded when PlayIfNotPlaying restarts from 0.
            anim.enabled = false;
            Assert.False(anim.IsPlaying);
            Assert.Equal(0.0, anim.Time);
            anim.Time = 0.25;
            anim.PlayIfNotPlaying();
            Assert.Equal(0.0, anim.Time);

            // Destroying the component must also destroy the graph it owns.
            var graph = anim.Graph;
            Object.DestroyImmediate(anim);
            Assert.False(graph.IsValid());
        }

        [Fact]
        public void FinishedCallbackPushesOnlyWhenPlaybackCrossesTheEndOrZero()
        {
            Host.Reset();
            var finished = new Notification("end");
            var reverse = new Notification("start");
            // One behaviour instance carries both notifications: one for reaching the end and one
            // for reaching zero in reverse.
            var shared = new PlayableFinishedCallback(finished, reverse);
            var graph = PlayableGraph.Create("test");
            var clip = new AnimationClip { length = 1f }.CreatePlayable(graph);
            // The wrapper takes its duration from the 1 s clip and returns the shared behaviour.
            var callback = PlayableFinishedCallback.Create(graph, clip, shared);
            var output = ScriptPlayableOutput.Create(graph, "out");
            var receiver = new Receiver();
            output.AddNotificationReceiver(receiver);
            output.SetSourcePlayable(callback);
            Assert.Same(shared, callback.GetBehaviour());
            Assert.Equal(1.0, callback.GetDuration());

            // Evaluating 2 s into the graph before Play is expected to push nothing.
            graph.Evaluate(2f);
            Assert.Empty(receiver.Got);

            // Seeking the wrapper is forwarded to its clip input.
            callback.SetTime(0.05);
            Assert.Equal(0.05, clip.GetTime());
            // At speed -1, one 0.1 s frame from 0.05 crosses zero, so only the reverse
            // notification arrives.
            callback.SetSpeed(-1);
            graph.Play();
            Host.Frame(0.1f);
            Assert.Equal(new INotification[] { reverse }, receiver.Got);
        }

        [Fact]
        public void PlayableHelpersRestartStopAndSetLoopDurations()
        {
            Host.Reset();
            var graph = PlayableGraph.Create("test");
            var clip = new AnimationClip { length = 2f };
            var once = clip.CreatePlayable(graph);
            Assert.Equal(2.0, once.GetDuration());
            // Passing true creates a looping playable with a duration of double.MaxValue.
            Assert.Equal(double.MaxValue, clip.CreatePlayable(graph, true).GetDuration());
            ScriptPlayableOutput.Create(graph, "out").SetSourcePlayable(once);
            graph.Play();

            once.EnableLooping();
            Assert.Equal(double.MaxValue, once.GetDuration());
            once.SetTime(2.5);
            // At time 2.5 inside the second loop, ending the looping sets the duration to the next
            // loop boundary, 4.0; after Stop resets the time to 0, the same call gives 2.0.
            once.DisableLooping(2.0);
            Assert.Equal(4.0, once.GetDuration());

            // Stop resets the time to 0 and holds it there through a 0.5 s frame.
            once.Stop();
            Host.Frame(0.5f);
            Assert.Equal(0.0, once.GetTime());
            once.DisableLooping(2.0);
            Assert.Equal(2.0, once.GetDuration());

            once.SetTime(1.0);
            // Restart from 1.0 returns to 0 and plays, so one 0.5 s frame reads 0.5.
            once.Restart();
            Host.Frame(0.5f);
            Assert.Equal(0.5, once.GetTime());
        }

        [Fact]
        public void SpeedControllerRampsUpHoldsThenSlowsToAStopAndDisables()
        {
            Host.Reset();
            var go = new GameObject("anim");
            var anim = MakeAnimation(10f, true, go);
            var controller = go.AddComponent<AnimationSpeedController>().Set("m_animation", anim);

            // The expected time mirrors the ramp: for frame k it adds 0.1 s times the ease-in-out
            // curve at 0.1k, over 15 frames, after which the controller must have disabled itself.
            controller.StartUp();
            var curve = AnimationCurve.EaseInOut(0, 0, 1, 1);
            double expected = 0;
            for (int k = 1; k <= 15; k++)
            {
                Host.Frame(0.1f);
                expected += 0.1f * curve.Evaluate(0.1f * k);
            }
            Assert.Equal(expected, anim.Time, 4);
            Assert.False(controller.enabled);

            // Braking re-enables the controller; ten frames later both the controller and the
            // animation are disabled.
            controller.StopDown();
            Assert.True(controller.enabled);
            Host.Frames(10, 0.1f);
            Assert.False(controller.enabled);
            Assert.False(anim.enabled);
        }

        /// <summary>
        /// Builds a looping 1 s animation with a slow-down curve from speed 1 to 0.5 and the given
        /// stopping time, set while the object is inactive, then calls SetState(false, 0) before
        /// returning.
        /// </summary>
        static AnimationSpeedController SlowingDown(float stoppingTime, out SimpleAnimation anim)
        {
            Host.Reset();
            var go = new GameObject("anim");
            anim = MakeAnimation(1f, true, go);
            go.SetActive(false);
            var controller = go.AddComponent<AnimationSpeedController>().Set("m_animation", anim).Set("m_stoppingTime", stoppingTime)
                .Set("m_slowDown", new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0.5f)));
            go.SetActive(true);

            controller.SetState(false, 0);
            return controller;
        }

        [Fact]
        public void SpeedControllerWithStoppingTimeBrakesToTheEndOfTheClipLoop()
        {
            // With a 1 s stopping time, braking must end just short of the loop end at 1.0 while
            // the animation keeps playing.
            var controller = SlowingDown(1f, out var anim);
            Host.Frames(25, 0.1f);
            Assert.InRange(anim.Time, 0.97, 0.99999);
            Assert.True(anim.IsPlaying);

            // ResetState returns the animation time to 0.
            controller.ResetState();
            Assert.Equal(0.0, anim.Time);
        }

        [Fact]
        public void SpeedControllerStopsWhenAFrameStepsPastTheLoopEnd()
        {
            // With only 0.1 s of stopping time a frame steps past the loop end, which must disable
            // both the controller and the animation.
            var controller = SlowingDown(0.1f, out var anim);
            Host.Frames(25, 0.1f);
            Assert.False(controller.enabled);
            Assert.False(anim.enabled);
        }
    }
}
