/*
 * Runs tasks whose arguments are stored untyped in a TaskState and whose handler is chosen by a
 * generic TaskRunner singleton. A Task carries its runner and state; Run calls the runner, which
 * reinterprets the three objects as T1, T2 and T3 and calls a default instance of the THandler
 * struct.
 */
using System;
using Unity.Collections.LowLevel.Unsafe;

namespace Rock.Scheduler
{
    public readonly struct TaskState
    {
        /// <summary>
        /// Three reference slots and a long; the typed runner reads them back under its own type
        /// arguments.
        /// </summary>
        public readonly (object, object, object, long) State;
        
        public TaskState((object, object, object, long) state) => State = state;
    }
    
    public abstract class TaskRunner
    {
        protected abstract void Run(in TaskState state);
        
        public static void Run(in Task task) => task.Runner.Run(in task.State);
    }
    
    public sealed class TaskRunner<T1, T2, T3, THandler> : TaskRunner where T1 : class where T2 : class where T3 : class
                                                          where THandler : struct, ITaskHandler<T1, T2, T3>
    {
        public static readonly TaskRunner<T1, T2, T3, THandler> Instance = new();
        
        TaskRunner() {}
        
        protected override void Run(in TaskState state)
        {
            // The in parameter is read-only, so it is copied to a local to get the ref that
            // UnsafeUtility.As needs.
            var stateCopy = state.State;
            // Reinterprets without type checks; the class constraints keep the layout equal, but
            // the state must have been built for the same T1, T2 and T3.
            ref var args = ref UnsafeUtility.As<(object, object, object, long), (T1, T2, T3, long)>(ref stateCopy);
            default(THandler).Handle(args.Item1, args.Item2, args.Item3, args.Item4);
        }
    }
    
    public struct TaskHandlerObject<T> : ITaskHandler<T, Action<T>, object> where T : class
    {
        /// <summary>
        /// Only obj and action are used; arg3 and arg4 are ignored.
        /// </summary>
        public void Handle(T obj, Action<T> action, object arg3, long arg4) => action(obj);
        
        public static Task Create(T obj, Action<T> handler) => Task.Create<T, Action<T>, object, TaskHandlerObject<T>>(obj, handler);
    }
}
