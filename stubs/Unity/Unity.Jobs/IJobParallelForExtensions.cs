// Stand-in for the Unity job system's IJobParallelForExtensions: Schedule defers Execute(0..length-1) until the handle completes.
namespace Unity.Jobs
{
    public static class IJobParallelForExtensions
    {
        public static JobHandle Schedule<T>(this T jobData, int arrayLength, int innerloopBatchCount, JobHandle dependsOn = default) where T : struct, IJobParallelFor
        {
            return new JobHandle(() =>
            {
                dependsOn.Complete();
                for (int i = 0; i < arrayLength; i++)
                {
                    jobData.Execute(i);
                }
            });
        }
    }
}
