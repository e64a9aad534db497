// Stand-in for the Unity job system's IJobParallelFor: a job run once per index.
namespace Unity.Jobs
{
    public interface IJobParallelFor
    {
        void Execute(int index);
    }
}
