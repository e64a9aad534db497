// Stand-in for the Unity engine's UnityEngine.MaterialPropertyBlock: holds per-renderer property values by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value) => m_vectors[name] = value;

        public Vector4 GetVector(string name) => m_vectors.GetValueOrDefault(name);
    }
}
