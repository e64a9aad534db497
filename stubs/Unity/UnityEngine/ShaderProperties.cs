// Stand-in (internal) for the property values that a Unity Material or MaterialPropertyBlock holds, by property id.
using System.Collections.Generic;

namespace UnityEngine
{
    internal sealed class ShaderProperties
    {
        private readonly Dictionary<int, object> m_values = new Dictionary<int, object>();

        public bool isEmpty => m_values.Count == 0;

        public T Get<T>(int id) => m_values.TryGetValue(id, out var value) && value is T typed ? typed : default;

        public void Set<T>(int id, T value) => m_values[id] = value;

        public void Clear() => m_values.Clear();

        public void CopyTo(ShaderProperties target)
        {
            target.m_values.Clear();
            foreach (var pair in m_values)
            {
                target.m_values[pair.Key] = pair.Value;
            }
        }
    }
}
