/*
 * Schedules an action on a MonoBehaviour and hands it the version given at scheduling time. Any
 * check of that version is left to the action. Destroyed behaviours are skipped.
 */
using System;
using UnityEngine;

namespace Rock.Scheduler
{
    /// <summary>Calls the action with the behaviour and the version it was scheduled with.</summary>
    public struct TaskHandlerBehaviourVersion<TContext> : ITaskHandler<TContext, Action<TContext, long>, object> where TContext : MonoBehaviour
    {
        public void Handle(TContext context, Action<TContext, long> action, object arg3, long version)
        {
            if (context != null)
            {
                action(context, version);
            }
        }

        /// <summary>
        /// The third task argument is unused here, so null is passed. The version travels in the
        /// long slot that comes back as Handle's last parameter.
        /// </summary>
        public static Task Create(TContext context, Action<TContext, long> handler, long version) => Task.Create<TContext, Action<TContext, long>, object, TaskHandlerBehaviourVersion<TContext>>(context, handler, null, version);
    }
}
