// Stand-in for the Unity engine's UnityEngine.Renderer: holds the state that src/ sets (materials, property blocks,
// shadow mode); nothing is drawn. The property blocks are not serialized: a clone starts without them.
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [System.NonSerialized] private readonly ShaderProperties m_properties = new ShaderProperties();

        public bool enabled { get; set; } = true;

        /// <summary>
        /// This is held apart from sharedMaterials, unlike Unity, where sharedMaterial is the first
        /// element of sharedMaterials and setting one changes the other.
        /// </summary>
        public Material sharedMaterial { get; set; }

        public Material[] sharedMaterials { get; set; } = new Material[0];

        private Material m_material;
        [System.NonSerialized] private readonly Dictionary<int, ShaderProperties> m_blocks = new Dictionary<int, ShaderProperties>();

        /// <summary>The renderer's own material in the one slot that sharedMaterial reads: on first read a copy of sharedMaterial.</summary>
        public Material material
        {
            get
            {
                if (m_material != sharedMaterial && sharedMaterial != null)
                {
                    m_material = sharedMaterial = new Material(sharedMaterial);
                }
                return sharedMaterial;
            }
            set { m_material = sharedMaterial = value; }
        }

        /// <summary>Copies the values kept for the material index into properties (none kept: cleared).</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            if (m_blocks.TryGetValue(materialIndex, out ShaderProperties block))
            {
                block.CopyTo(properties.m_properties);
            }
            else
            {
                properties.m_properties.Clear();
            }
        }

        /// <summary>Keeps a copy of the values for the material index.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            var block = new ShaderProperties();
            properties.m_properties.CopyTo(block);
            m_blocks[materialIndex] = block;
        }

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
