/*
 * Two extension overloads build a CullingData from a behaviour, its transform's current position
 * and the observer index stored for TObserver, then pass it to the handle's own Update. The first
 * overload takes visibility from the caller. The second starts from not visible, computes
 * visibility against that observer's position and returns it through the out parameter.
 */
namespace Rock.Unity.Culling
{
    public static class CullingHandleExtensions
    {
        public static void Update<TObserver>(this ref CullingHandle handle, 
            CulledBehaviour behaviour, UnityEngine.Transform transform, bool isDynamic,
            float enterRange, float exitRange, bool isVisible)
            where TObserver : struct, ICullingObserver
        {
            // Both ranges are passed squared, so enterRange 10 becomes 100 and exitRange 12
            // becomes 144.
            var data = new CullingData(behaviour,
                transform, transform.position,
                CullingObservers.Store<TObserver>.Index,
                enterRange * enterRange, exitRange * exitRange,
                isVisible);
            
            handle.Update(data, isDynamic);
        }
        
        public static void Update<TObserver>(this ref CullingHandle handle, 
            CulledBehaviour behaviour, UnityEngine.Transform transform, bool isDynamic,
            float enterRange, float exitRange, out bool isVisible)
            where TObserver : struct, ICullingObserver
        {
            var data = new CullingData(behaviour,
                transform, transform.position,
                CullingObservers.Store<TObserver>.Index,
                enterRange * enterRange, exitRange * exitRange,
                false);
            
            // Visibility is computed before handle.Update, against the position held at the data's
            // ObserverIndex, and that result is what the caller receives.
            data.Runtime.UpdateVisibility(transform.position, CullingObservers.Positions[data.Runtime.ObserverIndex]);
            isVisible = data.Runtime.IsVisible;
            
            handle.Update(data, isDynamic);
        }
    }
}
