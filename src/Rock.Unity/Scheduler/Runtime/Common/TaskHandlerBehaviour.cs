/*
 * Wraps an action on a MonoBehaviour in a scheduler task. When the task runs, the action is
 * skipped if the behaviour has been destroyed by then.
 */
using System;
using UnityEngine;

namespace Rock.Scheduler
{
    /// <summary>Calls the action with the behaviour, unless the behaviour was destroyed meanwhile.</summary>
    public struct TaskHandlerBehaviour<TContext> : ITaskHandler<TContext, Action<TContext>, object> where TContext : MonoBehaviour
    {
        public void Handle(TContext context, Action<TContext> action, object arg3, long arg4)
        {
            // Unity's overloaded equality makes a destroyed behaviour compare equal to null. So
            // this skips behaviours destroyed after scheduling, not only null references.
            if (context != null)
            {
                action(context);
            }
        }

        public static Task Create(TContext context, Action<TContext> handler) => Task.Create<TContext, Action<TContext>, object, TaskHandlerBehaviour<TContext>>(context, handler);
    }
}
