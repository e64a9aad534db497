/*
 * Keeps one delayed-task queue for each of three player-loop phases. Schedule adds an entry whose
 * due time is the current scaled or unscaled time plus the delay. Each phase has a Tick,
 * registered from the static constructor, that collects the due entries, sorts them and runs them.
 * Tick logs any exception, so one failing task does not stop the rest.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PlayerLoop;

namespace Rock.Scheduler
{
    /// <summary>Runs tasks after a delay in the Update, LateUpdate or FixedUpdate phase of the player loop.</summary>
    public static class SchedulerHelper
    {
        struct Entry
        {
            public float DueTime;
            public bool Unscaled;
            /// <summary>
            /// Taken from a counter shared by all three queues. It breaks ties between equal due
            /// times in scheduling order.
            /// </summary>
            public long Order;
            public Task Task;
        }

        sealed class Queue
        {
            readonly List<Entry> m_entries = new List<Entry>();
            readonly List<Entry> m_due = new List<Entry>();

            public void Add(float delay, Task task, bool useUnscaledTime)
            {
                // An entry scheduled at time 10 with delay 0.5 runs on the first tick of its phase
                // at or after 10.5. A delay of 0 runs on the next tick of that phase.
                m_entries.Add(new Entry { DueTime = Now(useUnscaledTime) + delay, Unscaled = useUnscaledTime, Order = s_order++, Task = task });
            }

            public void Tick()
            {
                for (int i = 0; i < m_entries.Count; ++i)
                {
                    var entry = m_entries[i];
                    if (entry.DueTime <= Now(entry.Unscaled))
                    {
                        m_due.Add(entry);
                        // The i-- keeps the index on the entry that moved into the removed slot.
                        m_entries.RemoveAt(i--);
                    }
                }
                m_due.Sort((a, b) => a.DueTime != b.DueTime ? a.DueTime.CompareTo(b.DueTime) : a.Order.CompareTo(b.Order));
                // The due list is copied and cleared before anything runs. Tasks scheduled by
                // these tasks go to m_entries and wait for a later tick.
                var due = m_due.ToArray();
                m_due.Clear();
                foreach (var entry in due)
                {
                    try
                    {
                        TaskRunner.Run(in entry.Task);
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogException(e);
                    }
                }
            }
        }

        struct UpdateSystem {}
        struct LateUpdateSystem {}
        struct FixedUpdateSystem {}

        static long s_order;
        static readonly Queue s_update = new Queue();
        static readonly Queue s_lateUpdate = new Queue();
        static readonly Queue s_fixedUpdate = new Queue();

        /// <summary>
        /// Runs on first use of the class, so the Tick callbacks are registered before the first
        /// entry is added.
        /// </summary>
        static SchedulerHelper()
        {
            PlayerLoopRegistry.Register<Update>(typeof(UpdateSystem), s_update.Tick);
            PlayerLoopRegistry.Register<PreLateUpdate>(typeof(LateUpdateSystem), s_lateUpdate.Tick);
            PlayerLoopRegistry.Register<FixedUpdate>(typeof(FixedUpdateSystem), s_fixedUpdate.Tick);
        }

        static float Now(bool useUnscaledTime) => useUnscaledTime ? Time.unscaledTime : Time.time;

        public static void Schedule(SchedulerQueue queue, float delay, Task task, bool useUnscaledTime)
        {
            switch (queue)
            {
                case SchedulerQueue.Update: OnUpdate(delay, task, useUnscaledTime); break;
                case SchedulerQueue.LateUpdate: OnLateUpdate(delay, task, useUnscaledTime); break;
                case SchedulerQueue.FixedUpdate: OnFixedUpdate(delay, task, useUnscaledTime); break;
            }
        }

        public static void OnUpdate(float delay, Task task, bool useUnscaledTime) => s_update.Add(delay, task, useUnscaledTime);

        public static void OnLateUpdate(float delay, Task task, bool useUnscaledTime) => s_lateUpdate.Add(delay, task, useUnscaledTime);

        public static void OnFixedUpdate(float delay, Task task, bool useUnscaledTime) => s_fixedUpdate.Add(delay, task, useUnscaledTime);
    }
}
