/*
 * Generic source of a current time value of type T.
 */
namespace Rock.Scheduler
{
    public interface ITime<T>
    {
        T Current { get; }
    }
}
