// Stand-in for the Unity engine's IJobParallelForTransformExtensions: runs Execute for each Transform of the array, now or when the handle completes.
using Unity.Jobs;

namespace UnityEngine.Jobs
{
    public static class IJobParallelForTransformExtensions
    {
        public static void RunReadOnlyByRef<T>(this ref T jobData, TransformAccessArray transforms) where T : struct, IJobParallelForTransform
        {
            for (int i = 0; i < transforms.length; i++)
            {
                jobData.Execute(i, new TransformAccess(transforms[i]));
            }
        }

        public static JobHandle ScheduleReadOnlyByRef<T>(this ref T jobData, TransformAccessArray transforms, int batchSize, JobHandle dependsOn = default) where T : struct, IJobParallelForTransform
        {
            T job = jobData;
            return new JobHandle(() =>
            {
                dependsOn.Complete();
                RunReadOnlyByRef(ref job, transforms);
            });
        }
    }
}
