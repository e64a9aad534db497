/*
 * Tracks one entry's membership in either the dynamic or the static culling storage through a
 * remap-table handle. On first use, Update adds the data. After that it updates the data in place.
 * When the dynamic flag changes, it removes the entry and adds it again to the other storage.
 * Remove deletes the entry from whichever storage holds it and clears both the handle and the
 * flag.
 */
using Unity.Collections;
using Unity.Collections.LowLevel.Unsafe;
using Unity.Mathematics;

namespace Rock.Unity.Culling
{
    public struct CullingHandle
    {
        RemapTable.Handle m_handle;
        /// <summary>
        /// Chooses which storage's Update and Remove receive m_handle, so a handle is always sent
        /// back to the storage that issued it.
        /// </summary>
        bool m_isDynamic;

        public bool IsValid => m_handle.IsValid;
        public bool IsDynamic => m_isDynamic;

        public void Update(CullingData data, bool isDynamic)
        {
            // If we switch between dynamic and static, we must remove it and add all the data again
            if (m_handle.IsValid && m_isDynamic != isDynamic)
            {
                // After this removal, execution falls through to the add branch using the new
                // flag.
                Remove();
            }
            
            // Valid, update
            if (m_handle.IsValid)
            {
                if (m_isDynamic)
                {
                    CullingDynamicStorage.Update(m_handle, data);
                }
                else
                {
                    CullingStaticStorage.Update(m_handle, data);
                }
            }
            // Invalid, Add
            else
            {
                if (isDynamic)
                {
                    m_isDynamic = true;
                    m_handle = CullingDynamicStorage.Add(data); 
                }
                else
                {
                    m_isDynamic = false;
                    m_handle = CullingStaticStorage.Add(data); 
                }
            }
        }
        
        public void Remove()
        {
            if (m_handle.IsValid)
            {
                if (m_isDynamic)
                {
                    CullingDynamicStorage.Remove(m_handle);
                }
                else
                {
                    CullingStaticStorage.Remove(m_handle);
                }
                
                m_handle = default;
                m_isDynamic = false;
            }
        }
    }
}
