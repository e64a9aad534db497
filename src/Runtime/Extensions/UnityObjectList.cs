/*
 * Serializable pair of object lists that are switched in opposition through the SetActive span
 * extension. Enable(true) activates the first list and deactivates the second, and Enable(false)
 * does the reverse.
 */
using Rock.Unity;
using System;

namespace UnityEngine
{
    [Serializable]
    public struct ObjectList
    {
        /// <summary>
        /// Shared instance backed by empty arrays, so it can be toggled without touching any
        /// object.
        /// </summary>
        public static readonly ObjectList Empty = new ObjectList(EmptyArray<Object>.Value, EmptyArray<Object>.Value);

        [SerializeField, SetActiveSupported] private Object[] m_enabled;
        [SerializeField, SetActiveSupported] private Object[] m_disabled;

        public ArrayReader<Object> Enabled => m_enabled;
        public ArrayReader<Object> Disabled => m_disabled;

        public ObjectList(Object[] enabled, Object[] disabled)
        {
            m_enabled = enabled;
            m_disabled = disabled;
        }

        public void Enable(bool enable)
        {
            ((ReadOnlySpan<Object>)m_enabled).SetActive(enable);
            ((ReadOnlySpan<Object>)m_disabled).SetActive(!enable);
        }
    }
}
