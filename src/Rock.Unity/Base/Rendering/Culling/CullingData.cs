/*
 * Plain data structs for the culling system. CullingData pairs a culled behaviour and its
 * transform with a position and its range state in CullingRuntime. CullingResult reports one
 * entry's index and visibility.
 */
using System;
using Unity.Burst;
using Unity.Burst.Intrinsics;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;
using Unity.Jobs;

using UnityEngine.Jobs;
using Debug = UnityEngine.Debug;

namespace Rock.Unity.Culling
{
    public struct CullingData
    {
        public CulledBehaviour Behaviour;
        public UnityEngine.Transform Transform;
        public float3 Position;
        
        /// <summary>
        /// Mutable range and visibility state, filled field by field by the constructor below.
        /// </summary>
        public CullingRuntime Runtime;

        /// <summary>
        /// The ranges are compared with squared distances in CullingRuntime, so a radius of 10 is
        /// passed as 100.
        /// </summary>
        public CullingData(CulledBehaviour behaviour, UnityEngine.Transform transform, float3 position, int observerIndex, float enterRangeSq, float exitRangeSq, bool isVisible)
        {
            Behaviour = behaviour;
            Transform = transform;
            Position = position;
            Runtime.ObserverIndex = observerIndex;
            Runtime.EnterRangeSq = enterRangeSq;
            Runtime.ExitRangeSq = exitRangeSq;
            Runtime.IsVisible = isVisible;
        }
    }
    
    public struct CullingResult
    {
        public int Index;
        public bool IsVisible;

        public CullingResult(int index, bool isVisible)
        {
            Index = index;
            IsVisible = isVisible;
        }
    }
}
