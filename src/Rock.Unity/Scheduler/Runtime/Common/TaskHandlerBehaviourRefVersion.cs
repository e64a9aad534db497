/*
 * Schedules an action on a MonoBehaviour so that only the most recent task for that behaviour
 * runs. Create bumps a long counter, reached by reference inside the behaviour, and stores the new
 * value in the task. Handle compares the counter with that value.
 */
using System;
using UnityEngine;

namespace Rock.Scheduler
{
    /// <summary>Bumps the behaviour's version when scheduled; calls the action only when the version is unchanged.</summary>
    public struct TaskHandlerBehaviourRefVersion<TContext> : ITaskHandler<TContext, Action<TContext>, RefGetter<TContext, long>> where TContext : MonoBehaviour
    {
        public void Handle(TContext context, Action<TContext> action, RefGetter<TContext, long> versionGetter, long version)
        {
            // A later Create bumps the counter again, so an earlier task sees a mismatch and is
            // dropped. For example, after versions 1 and 2 are scheduled, only the task holding 2
            // calls the action.
            if (context != null && versionGetter(context) == version)
            {
                action(context);
            }
        }

        public static Task Create(TContext context, Action<TContext> handler, RefGetter<TContext, long> versionGetter)
        {
            // Pre-increment through the ref writes the new value back into the behaviour before
            // the task is created.
            long version = ++versionGetter(context);
            return Task.Create<TContext, Action<TContext>, RefGetter<TContext, long>, TaskHandlerBehaviourRefVersion<TContext>>(context, handler, versionGetter, version);
        }
    }
}
