// Stand-in for the Unity engine's UnityEngine.Renderer: holds the state that src/ sets; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;

        public Material sharedMaterial { get; set; }

        public Material[] sharedMaterials { get; set; } = new Material[0];

        private Material m_material;
        private readonly Dictionary<int, MaterialPropertyBlock> m_blocks = new Dictionary<int, MaterialPropertyBlock>();

        /// <summary>The renderer's own material: on first read a copy of sharedMaterial.</summary>
        public Material material
        {
            get
            {
                if (m_material == null && sharedMaterial != null)
                {
                    m_material = new Material(sharedMaterial);
                }
                return m_material;
            }
            set { m_material = value; }
        }

        /// <summary>Copies the values kept for the material index into properties (none kept: cleared).</summary>
        public void GetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            properties.m_vectors.Clear();
            if (m_blocks.TryGetValue(materialIndex, out MaterialPropertyBlock block))
            {
                foreach (KeyValuePair<string, Vector4> pair in block.m_vectors)
                {
                    properties.m_vectors[pair.Key] = pair.Value;
                }
            }
        }

        /// <summary>Keeps a copy of the values for the material index.</summary>
        public void SetPropertyBlock(MaterialPropertyBlock properties, int materialIndex)
        {
            var block = new MaterialPropertyBlock();
            foreach (KeyValuePair<string, Vector4> pair in properties.m_vectors)
            {
                block.m_vectors[pair.Key] = pair.Value;
            }
            m_blocks[materialIndex] = block;
        }
    }
}
