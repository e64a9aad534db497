// Stand-in for the Unity engine's UnityEngine.LazyLoadReference<T>: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>A reference to an asset by its instance id.</summary>
    public struct LazyLoadReference<T> where T : Object
    {
        private int m_instanceID;
        private T m_asset;

        public LazyLoadReference(T asset)
        {
            m_asset = asset;
            m_instanceID = ReferenceEquals(asset, null) ? 0 : asset.GetInstanceID();
        }

        public int instanceID
        {
            get { return m_instanceID; }
        }

        /// <summary>
        /// Returns the stored asset; Unity loads it from the instance id.
        /// </summary>
        public T asset
        {
            get { return m_asset; }
        }
    }
}
