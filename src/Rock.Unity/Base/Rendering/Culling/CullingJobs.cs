/*
 * Holds the Burst-compiled visibility passes for the culling storages and the step that reports
 * their output. Each pass walks the runtimes, lets each CullingRuntime update its visibility from
 * its position and the observer at its ObserverIndex, and appends a CullingResult with the index
 * and new visibility when UpdateVisibility returns true. StaticCulling reads stored positions,
 * DynamicCulling reads transform positions, and ProcessData does the static pass on the calling
 * thread through a cached Burst function pointer. ApplyResults then runs on the main thread and
 * forwards each result to the matching behaviour.
 */
using System;
using System.Runtime.InteropServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;

namespace Rock.Unity.Culling
{
    [BurstCompile]
    public static class CullingJobs
    {
        /// <summary>
        /// Cached on the first RunStaticCulling so the function pointer is compiled once.
        /// </summary>
        static ProcessDelegate m_staticCulling;
        
        [BurstCompile]
        public struct StaticCulling : IJobParallelFor
        {
            [ReadOnly]
            public NativeArray<float3> Positions;
            [ReadOnly]
            public NativeArray<float3> Observers;
            /// <summary>
            /// Not read-only: UpdateVisibility changes each runtime in place, and that state
            /// carries over to the next run.
            /// </summary>
            public NativeArray<CullingRuntime> Runtimes;

            [WriteOnly]
            public NativeList<CullingResult>.ParallelWriter Results;

            public void Execute(int index)
            {
                // A ref into the span keeps UpdateVisibility's changes in the array; a copy would
                // lose them.
                ref CullingRuntime data = ref Runtimes.AsSpan()[index];
                // ObserverIndex must be a valid index into Observers.
                if (data.UpdateVisibility(Positions[index], Observers[data.ObserverIndex]))
                {
                    // AddNoResize cannot grow the list, so Results needs spare capacity for one
                    // entry per index; the order of results across batches is not fixed.
                    Results.AddNoResize(new CullingResult(index, data.IsVisible));
                }
            }
        }
        
        [BurstCompile]
        public struct DynamicCulling : UnityEngine.Jobs.IJobParallelForTransform
        {
            [ReadOnly]
            public NativeArray<float3> Observers;
            public NativeArray<CullingRuntime> Runtimes;

            [WriteOnly]
            public NativeList<CullingResult>.ParallelWriter Results;

            public void Execute(int index, UnityEngine.Jobs.TransformAccess transform)
            {
                // Invalid transforms are skipped, leaving their runtime and visibility unchanged.
                if (transform.isValid)
                {
                    ref CullingRuntime runtime = ref Runtimes.AsSpan()[index];
                    if (runtime.UpdateVisibility(transform.position, Observers[runtime.ObserverIndex]))
                    {
                        Results.AddNoResize(new CullingResult(index, runtime.IsVisible));
                    }
                }
            }
        }
        
        
        /// <summary>
        /// Cdecl signature with raw pointers so the method can be compiled as a Burst function
        /// pointer; MonoPInvokeCallback lets it be called back under AOT.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.Cdecl)]
        unsafe delegate void ProcessDelegate(
            [NoAlias] float3* observerPositions,
            [NoAlias] float3* positions,
            [NoAlias] CullingRuntime* data,
            int dataCount,
            [NoAlias] UnsafeList<CullingResult>* results);

        [BurstCompile]
        [AOT.MonoPInvokeCallback(typeof(ProcessDelegate))]
        static unsafe void ProcessData(
            [NoAlias] float3* observerPositions, 
            [NoAlias] float3* positions,
            [NoAlias] CullingRuntime* runtimes, 
            int dataCount, 
            [NoAlias] UnsafeList<CullingResult>* results)
        {
            // Same per-entry logic as StaticCulling, run serially over the first dataCount
            // entries.
            for (int i = 0; i < dataCount; i++)
            {
                ref CullingRuntime data = ref runtimes[i];
                if (data.UpdateVisibility(positions[i], observerPositions[data.ObserverIndex]))
                {
                    results->AddNoResize(new CullingResult(i, data.IsVisible));
                }
            }
        }

        public static unsafe void RunStaticCulling(NativeArray<float3> observers, NativeArray<float3> positions, NativeArray<CullingRuntime> runtimes, int runtimeCount, NativeList<CullingResult> results)
        {
            if (m_staticCulling == null)
                m_staticCulling = BurstCompiler.CompileFunctionPointer<ProcessDelegate>(ProcessData).Invoke;
            
            // Raw pointers skip the native container safety checks, so runtimeCount must not
            // exceed the filled length of positions and runtimes, and results must have room for
            // runtimeCount entries.
            m_staticCulling(
                (float3*)observers.GetUnsafeReadOnlyPtr(),
                (float3*)positions.GetUnsafePtr(),
                (CullingRuntime*)runtimes.GetUnsafePtr(),
                runtimeCount,
                results.GetUnsafeList());
        }

        public static void ApplyResults(System.ReadOnlySpan<CulledBehaviour> behaviours, NativeList<CullingResult> results)
        {
            // Each Index is a slot in the arrays the job read, so behaviours must be the same
            // storage's array, unchanged since the run.
            foreach (var result in results)
            {
                var behaviour = behaviours[result.Index];
                // Empty slots hold null and are skipped.
                if(behaviour != null)
                    behaviour.OnVisibilityChanged(result.IsVisible);
            }
        }
    }
}
