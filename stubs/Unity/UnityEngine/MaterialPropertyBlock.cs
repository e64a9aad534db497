// Stand-in for the Unity engine's UnityEngine.MaterialPropertyBlock: holds the colours set by name.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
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
