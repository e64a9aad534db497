/*
 * Callback contract taking three generic arguments plus a fourth long argument.
 */
namespace Rock.Scheduler
{
    public interface ITaskHandler<T1, T2, T3>
    {
        void Handle(T1 arg1, T2 arg2, T3 arg3, long arg4);
    }
}
