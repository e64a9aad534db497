/*
 * Tests the scheduler extension methods on MonoBehaviour (OnUpdate, OnEndOfFrame and Schedule),
 * TaskRunner, and the DelayEvent, Delay and SchedulerTestComponent components against the Host
 * frame loop. NewOwner resets the Host and runs the PlayerLoopRegistry assembly's load hooks
 * before creating an owner. Frames are stepped with fixed delta times, so delays are checked by
 * counting frames. Owner.Version is the counter that versioned tasks reach by reference, and the
 * other nested components record which Unity phase ran.
 */
using System;
using System.Collections.Generic;
using Rock.Scheduler;
using UnityEngine;
using UnityEngine.Events;
using Xunit;

namespace Rock.Tests
{
    public class SchedulerTests
    {
        public class Owner : MonoBehaviour
        {
            /// <summary>
            /// Reached through a ref selector, so a later task on the same field is expected to
            /// supersede an earlier one.
            /// </summary>
            public long Version;
        }

        static Owner NewOwner()
        {
            Host.Reset();
            Host.RunLoadHooks(typeof(PlayerLoopRegistry).Assembly);
            return new GameObject("Owner").AddComponent<Owner>();
        }

        [Fact]
        public void TaskRunsItsHandlerWithTheObject()
        {
            var seen = new List<string>();
            // TaskRunner.Run is expected to invoke the handler at once with the stored list,
            // without any frame.
            TaskRunner.Run(TaskHandlerObject<List<string>>.Create(seen, s => s.Add("ran")));
            Assert.Equal(new[] { "ran" }, seen);
        }

        [Fact]
        public void OnUpdateRunsAfterTheDelayInScaledTime()
        {
            var owner = NewOwner();
            int calls = 0;
            owner.OnUpdate(0.07f, o => calls++);

            // Three 0.02 s frames make 0.06 s, under the 0.07 s delay. The fourth frame reaches
            // 0.08 s and runs the task, and later frames do not repeat it.
            Host.Frames(3, 0.02f);
            Assert.Equal(0, calls);
            Host.Frame(0.02f);
            Assert.Equal(1, calls);
            Host.Frames(5, 0.02f);
            Assert.Equal(1, calls);
        }

        public class LateCounter : MonoBehaviour
        {
            public int Calls;

            void LateUpdate() => Calls++;
        }

        [Fact]
        public void ThrowingTaskIsLoggedOnceWhileThePassAndTheFrameGoOn()
        {
            var owner = NewOwner();
            var late = owner.gameObject.AddComponent<LateCounter>();
            var ran = new List<string>();
            owner.OnUpdate(0.01f, o => { ran.Add("throws"); throw new InvalidOperationException("boom"); });
            owner.OnUpdate(0.01f, o => ran.Add("next"));

            // Both tasks fall due in the first 0.02 s frame. The throwing one must not stop the
            // next task, must be logged once over the three frames, and must not stop LateUpdate
            // from running every frame.
            string errors = ConsoleCapture.Errors(() => Host.Frames(3, 0.02f));

            Assert.Equal(new[] { "throws", "next" }, ran);
            // Splitting on "boom" and dropping the first piece leaves one element per occurrence,
            // so Single means the message appears exactly once.
            Assert.Single(errors.Split("boom")[1..]);
            Assert.Equal(3, late.Calls);
        }

        [Fact]
        public void UnscaledTimeIgnoresTimeScale()
        {
            var owner = NewOwner();
            var ran = new List<string>();
            // With timeScale at 0, scaled time never advances, so only the task flagged true for
            // unscaled time runs. The scale is restored to 1 afterwards.
            Time.timeScale = 0;
            owner.OnUpdate(0.05f, o => ran.Add("scaled"));
            owner.OnUpdate(0.05f, o => ran.Add("unscaled"), true);

            Host.Frames(5, 0.02f);
            Time.timeScale = 1;

            Assert.Equal(new[] { "unscaled" }, ran);
        }

        public class PhaseProbe : MonoBehaviour
        {
            public List<string> Log = new List<string>();

            void FixedUpdate() => Log.Add("FixedUpdate");
            void Update() => Log.Add("Update");
            void LateUpdate() => Log.Add("LateUpdate");
        }

        [Theory]
        [InlineData(SchedulerQueue.Update, "Update")]
        [InlineData(SchedulerQueue.LateUpdate, "LateUpdate")]
        [InlineData(SchedulerQueue.FixedUpdate, "FixedUpdate")]
        public void ScheduleRunsInThePhaseOfItsQueue(SchedulerQueue queue, string phase)
        {
            var probe = NewOwner().gameObject.AddComponent<PhaseProbe>();
            // A zero delay is expected to run the task in its queue's phase of this frame, so the
            // log entry just before "task" names that phase.
            probe.Schedule(queue, 0, p => p.Log.Add("task"));

            Host.Frame(0.05f);

            Assert.Equal(phase, probe.Log[probe.Log.IndexOf("task") - 1]);
        }

        [Fact]
        public void DestroyedBehaviourIsSkipped()
        {
            var owner = NewOwner();
            int calls = 0;
            owner.OnUpdate(0, o => calls++);
            // DestroyImmediate removes the owner before any frame, so the pending zero-delay task
            // is expected to be skipped.
            UnityEngine.Object.DestroyImmediate(owner.gameObject);

            Host.Frame();

            Assert.Equal(0, calls);
        }

        [Fact]
        public void RefVersionCancelsTheOlderPendingTask()
        {
            var owner = NewOwner();
            var ran = new List<long>();
            // Both tasks point at the same Version field, and registering the second is expected
            // to cancel the first, so only 2 is recorded.
            owner.OnUpdate(0.05f, o => ran.Add(1), o => ref o.Version);
            owner.OnUpdate(0.05f, o => ran.Add(2), o => ref o.Version);

            Host.Frames(5, 0.02f);

            Assert.Equal(new long[] { 2 }, ran);
        }

        [Fact]
        public void VersionTaskHandsItsVersionBack()
        {
            var owner = NewOwner();
            long seen = 0;
            // The version passed in, 7, is expected back as the callback's second argument at the
            // end of the frame.
            owner.OnEndOfFrame(0, (o, version) => seen = version, 7);

            Host.Frame();

            Assert.Equal(7, seen);
        }

        [Fact]
        public void DelayEventInvokesAfterItsDelayAndOnDisable()
        {
            NewOwner();
            var go = new GameObject("Delayed");
            // The object stays inactive while the private fields are set, so the component sees
            // its delay and events when it is first enabled.
            go.SetActive(false);
            var delayEvent = go.AddComponent<DelayEvent>();
            var onDelay = new UnityEvent();
            var onDisable = new UnityEvent();
            var log = new List<string>();
            onDelay.AddListener(() => log.Add("delay"));
            onDisable.AddListener(() => log.Add("disable"));
            delayEvent.Set("m_delay", 0.1f).Set("m_onDelay", onDelay).Set("m_onDisable", onDisable);

            go.SetActive(true);
            // Four 0.02 s frames reach 0.08 s, under 0.1 s. Three more pass it, and disabling
            // afterwards fires the disable event after the delay event.
            Host.Frames(4, 0.02f);
            Assert.Empty(log);
            Host.Frames(3, 0.02f);
            go.SetActive(false);

            Assert.Equal(new[] { "delay", "disable" }, log);
        }

        [Fact]
        public void DelayEventReenabledBeforeItsDelayFiresOnce()
        {
            NewOwner();
            var go = new GameObject("Delayed");
            go.SetActive(false);
            var onDelay = new UnityEvent();
            int calls = 0;
            onDelay.AddListener(() => calls++);
            go.AddComponent<DelayEvent>().Set("m_delay", 0.1f).Set("m_onDelay", onDelay).Set("m_onDisable", new UnityEvent());

            go.SetActive(true);
            Host.Frames(2, 0.02f);
            // Toggling off and on after 0.04 s restarts the wait, and the ten frames that follow
            // give a single delay call, not one per enable.
            go.SetActive(false);
            go.SetActive(true);
            Host.Frames(10, 0.02f);

            Assert.Equal(1, calls);
        }

        [Fact]
        public void DelayEnablesItsTargetAfterTheDelayAndDisablesItAtOnce()
        {
            NewOwner();
            var target = new GameObject("Target");
            target.SetActive(false);
            var go = new GameObject("Delay");
            go.SetActive(false);
            go.AddComponent<Delay>().Set("m_target", target).Set("m_delay", 0.1f);

            go.SetActive(true);
            // Four frames reach 0.08 s, so the target is still inactive. Two more pass 0.1 s.
            Host.Frames(4, 0.02f);
            Assert.False(target.activeSelf);
            Host.Frames(2, 0.02f);
            Assert.True(target.activeSelf);

            // Disabling the Delay is expected to deactivate the target within the same call,
            // without a frame.
            go.SetActive(false);
            Assert.False(target.activeSelf);
        }

        [Fact]
        public void DelayDisabledBeforeItsDelayNeverEnablesTheTarget()
        {
            NewOwner();
            var target = new GameObject("Target").AddComponent<SchedulerTests.Owner>();
            target.enabled = false;
            var go = new GameObject("Delay");
            go.SetActive(false);
            // Here the target is a component rather than a GameObject, with m_disableTarget false
            // and m_realtime true. Turning the Delay off at 0.04 s must cancel the pending enable.
            go.AddComponent<Delay>().Set("m_target", target).Set("m_delay", 0.1f).Set("m_disableTarget", false).Set("m_realtime", true);

            go.SetActive(true);
            Host.Frames(2, 0.02f);
            go.SetActive(false);
            Host.Frames(10, 0.02f);

            Assert.False(target.enabled);
        }

        [Fact]
        public void SchedulerTestButtonLogsItsQueueAfterTheDelay()
        {
            NewOwner();
            var component = new GameObject("Test").AddComponent<SchedulerTestComponent>().Set("m_delay", 0.05f).Set("m_queue", SchedulerQueue.FixedUpdate);
            var output = new System.IO.StringWriter();
            var previous = Console.Out;
            Console.SetOut(output);
            try
            {
                // Test is a private instance method, so it is reached by reflection. It is
                // expected to print its queue name, FixedUpdate, once the 0.05 s delay passes.
                typeof(SchedulerTestComponent).GetMethod("Test", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(component, null);
                Host.Frame(0.02f);
                // One 0.02 s frame is still below the delay, and three more bring the total to
                // 0.08 s.
                Assert.DoesNotContain("FixedUpdate", output.ToString());
                Host.Frames(3, 0.02f);
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave the console
                // redirected.
                Console.SetOut(previous);
            }
            Assert.Contains("FixedUpdate", output.ToString());
        }
    }
}
