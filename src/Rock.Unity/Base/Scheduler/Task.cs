/*
 * Bundles a handler's arguments with a shared runner for its handler type. Tasks of different
 * handler types can then sit in one list and run later.
 */
namespace Rock.Scheduler
{
    /// <summary>A type-erased task: the runner of its handler type and the handler's arguments.</summary>
    public readonly struct Task
    {
        public readonly TaskRunner Runner;
        public readonly TaskState State;

        Task(TaskRunner runner, TaskState state)
        {
            Runner = runner;
            State = state;
        }

        public static Task Create<T1, T2, T3, THandler>(T1 arg1, T2 arg2, T3 arg3 = null, long arg4 = 0) where T1 : class where T2 : class where T3 : class
                                                        where THandler : struct, ITaskHandler<T1, T2, T3>
        {
            // The four arguments are stored as one tuple; arg3 and arg4 default to null and 0.
            return new Task(TaskRunner<T1, T2, T3, THandler>.Instance, new TaskState((arg1, arg2, arg3, arg4)));
        }
    }
}
