/*
 * Distance-based visibility state for one culled entry. A hidden entry is tested against one
 * squared range and a visible entry against another, and the result is compared with the previous
 * visibility.
 */
using System.Runtime.CompilerServices;
using Unity.Burst;
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Jobs;
using Unity.Mathematics;

namespace Rock.Unity.Culling
{
    public struct CullingRuntime
    {
        public int ObserverIndex;
        public float EnterRangeSq;
        public float ExitRangeSq;
        public bool IsVisible;
        
        public CullingRuntime(int observerIndex, float enterRangeSq, float exitRangeSq, bool isVisible)
        {
            ObserverIndex = observerIndex;
            EnterRangeSq = enterRangeSq;
            ExitRangeSq = exitRangeSq;
            IsVisible = isVisible;
        }
        
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public bool UpdateVisibility(float3 runtimePosition, float3 observerPosition)
        {
            // A visible entry is tested against the exit range and a hidden one against the enter
            // range. With enter 100 and exit 144, an entry 11 units away (121 squared) stays
            // hidden if it was hidden and stays visible if it was visible.
            float rangeSq = IsVisible ? ExitRangeSq : EnterRangeSq;
            bool oldVisibility = IsVisible;
            
            IsVisible = math.lengthsq(runtimePosition - observerPosition) <= rangeSq;
            // Returns true only when visibility flipped, so the caller can react to changes alone.
            return IsVisible != oldVisibility;
        }
    }
}
