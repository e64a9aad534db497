// Stand-in for the Unity engine's UnityEngine.Renderer: holds the state that src/ sets (material, property block,
// shadow mode); nothing is drawn. The property block is not serialized: a clone starts without one.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [System.NonSerialized] private readonly ShaderProperties m_properties = new ShaderProperties();

        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public Material[] sharedMaterials { get; set; } = new Material[0];

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        /// <summary>Copies the renderer's property values into properties (empty when none were set).</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties) => m_properties.CopyTo(properties.m_properties);

        /// <summary>Replaces the renderer's property values with a copy of properties; null clears them.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (properties == null)
            {
                m_properties.Clear();
            }
            else
            {
                properties.m_properties.CopyTo(m_properties);
            }
        }
    }
}
