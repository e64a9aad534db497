// Stand-in for the Unity engine's UnityEngine.MaterialPropertyBlock: holds the colours and vectors set by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Vector4> m_vectors = new Dictionary<string, Vector4>();

        public void SetVector(string name, Vector4 value) => m_vectors[name] = value;

        public Vector4 GetVector(string name) => m_vectors.GetValueOrDefault(name);

        private readonly Dictionary<string, Color> m_colors = new Dictionary<string, Color>();

        public void SetColor(string name, Color value)
        {
            m_colors[name] = value;
        }

        public Color GetColor(string name)
        {
            return m_colors.TryGetValue(name, out var value) ? value : default;
        }
    }
}
