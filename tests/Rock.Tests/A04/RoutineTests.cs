/*
 * Tests Routine, which runs an action once after a yield instruction on a MonoBehaviour owner, and
 * RoutineRun, which calls a step function each frame while IsRunning is true until the step
 * returns RoutineRun.YieldBreak. Each test resets the Host through NewOwner and then advances
 * frames with Host.Frames, optionally giving a frame time.
 */
using System.Collections.Generic;
using Rock.Unity;
using UnityEngine;
using Xunit;

namespace Rock.Tests
{
    public class RoutineTests
    {
        /// <summary>
        /// Borrows SchedulerTests.Owner as a plain component to host the routines.
        /// </summary>
        static MonoBehaviour NewOwner()
        {
            Host.Reset();
            return new GameObject("Owner").AddComponent<SchedulerTests.Owner>();
        }

        [Fact]
        public void RoutineRunsItsActionOnceAfterTheInstruction()
        {
            var owner = NewOwner();
            int calls = 0;
            var routine = new Routine(owner, () => calls++, Yield.WaitForHalfSecond);

            routine.Restart();
            // Four frames of 0.1 s make 0.4 s, short of the half second, so the routine is still
            // running. The next four frames pass it.
            Host.Frames(4, 0.1f);
            Assert.True(routine.IsRunning);
            Host.Frames(4, 0.1f);

            Assert.Equal(1, calls);
            Assert.False(routine.IsRunning);
        }

        [Fact]
        public void StoppedRoutineDoesNotRun()
        {
            var owner = NewOwner();
            int calls = 0;
            var routine = new Routine(owner, () => calls++, Yield.WaitForUpdate);

            routine.Restart();
            // Stopping right after Restart is expected to keep the action from running and to
            // clear HasStarted.
            routine.Stop();
            Host.Frames(3);

            Assert.Equal(0, calls);
            Assert.False(routine.HasStarted);
        }

        [Fact]
        public void RoutineWithNullInstructionWaitsOneFrame()
        {
            var owner = NewOwner();
            int calls = 0;
            // With a null instruction, two frames are expected to yield exactly one call.
            var routine = new Routine(owner, () => calls++, null);

            routine.Restart();
            Assert.True(routine.HasStarted);
            Host.Frames(2);

            Assert.Equal(1, calls);
        }

        [Fact]
        public void EndOfFrameRoutineRunsAfterLateUpdate()
        {
            var probe = NewOwner().gameObject.AddComponent<SchedulerTests.PhaseProbe>();
            // Within a single frame, the log is expected to read Update, then LateUpdate, then the
            // routine.
            Routine.CreateEndOfFrame(probe, () => probe.Log.Add("routine")).Restart();

            Host.Frame();

            Assert.Equal(new[] { "Update", "LateUpdate", "routine" }, probe.Log);
        }

        [Fact]
        public void RoutineRunStepsUntilYieldBreak()
        {
            var owner = NewOwner();
            int steps = 0;
            // The step returns null on steps 1 and 2 and YieldBreak on step 3. So five frames give
            // three steps, and the run clears IsRunning itself.
            var run = new RoutineRun(owner, () => ++steps < 3 ? null : RoutineRun.YieldBreak);

            run.IsRunning = true;
            Host.Frames(5);

            Assert.Equal(3, steps);
            Assert.False(run.IsRunning);
        }

        [Fact]
        public void RoutineRunStopsWhenSetNotRunning()
        {
            var owner = NewOwner();
            int steps = 0;
            var run = new RoutineRun(owner, () => { steps++; return null; });

            run.IsRunning = true;
            Host.Frames(2);
            run.IsRunning = false;
            Host.Frames(2);

            // Three steps are expected over these four frames: two run while IsRunning was true
            // and two after it was cleared.
            Assert.Equal(3, steps);
        }
    }
}
