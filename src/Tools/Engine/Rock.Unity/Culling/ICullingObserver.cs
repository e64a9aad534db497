using Unity.Mathematics;
using UnityEngine;

namespace Rock.Unity.Culling
{
    /// <summary>
    /// Represents a culling observer.
    /// </summary>
    public interface ICullingObserver
    {
        /// <summary>
        /// Called after the culling system was initialized.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Outputs the observer center in world coordinates or returns false when unavailable.
        /// </summary>
        /// <param name="observer">The observer center in world coordinates.</param>
        /// <returns>False if the observer center is not available.</returns>
        bool TryGetPosition(out float3 observer);
    }
}
