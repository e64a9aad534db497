// Stand-in for the Unity engine's UnityEngine.Material: holds its shader, main texture, texture offsets and the property values set by id;
// SetPass makes it the one GL draws with. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, Vector4> m_vectors = new Dictionary<int, Vector4>();
        private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();
        private readonly Dictionary<int, Vector2> m_textureOffsets = new Dictionary<int, Vector2>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        /// <summary>A copy of source's state.</summary>
        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            m_vectors = new Dictionary<int, Vector4>(source.m_vectors);
            m_floats = new Dictionary<int, float>(source.m_floats);
            m_textureOffsets = new Dictionary<int, Vector2>(source.m_textureOffsets);
            name = source.name;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Vector4 GetVector(int nameID) => m_vectors.GetValueOrDefault(nameID);

        public void SetVector(int nameID, Vector4 value) => m_vectors[nameID] = value;

        public float GetFloat(int nameID) => m_floats.GetValueOrDefault(nameID);

        public void SetFloat(int nameID, float value) => m_floats[nameID] = value;

        public Vector2 GetTextureOffset(int nameID) => m_textureOffsets.GetValueOrDefault(nameID);

        public void SetTextureOffset(int nameID, Vector2 value) => m_textureOffsets[nameID] = value;

        public bool SetPass(int pass)
        {
            GL.s_material = this;
            return pass == 0;
        }
    }
}
