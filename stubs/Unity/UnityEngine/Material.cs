// Stand-in for the Unity engine's UnityEngine.Material: holds its main texture, texture offsets and property values by
// id; the shader is not kept. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly ShaderProperties m_properties = new ShaderProperties();
        private readonly Dictionary<int, Vector2> m_textureOffsets = new Dictionary<int, Vector2>();

        /// <summary>
        /// Unity keeps the shader in Material.shader; this stub drops it.
        /// </summary>
        public Material(Shader shader)
        {
        }

        /// <summary>A copy of source's state.</summary>
        public Material(Material source)
        {
            mainTexture = source.mainTexture;
            source.m_properties.CopyTo(m_properties);
            m_textureOffsets = new Dictionary<int, Vector2>(source.m_textureOffsets);
            name = source.name;
        }

        public Texture mainTexture { get; set; }

        public Vector2 GetTextureOffset(int nameID) => m_textureOffsets.GetValueOrDefault(nameID);

        public void SetTextureOffset(int nameID, Vector2 value) => m_textureOffsets[nameID] = value;

        /// <summary>
        /// Nothing is activated here and only pass 0 reports success; Unity sets up the given pass
        /// for rendering, and its result depends on the shader's passes.
        /// </summary>
        public bool SetPass(int pass)
        {
            return pass == 0;
        }

        public void SetColor(int id, Color value) => m_properties.Set(id, value);
        public Color GetColor(int id) => m_properties.Get<Color>(id);
        public void SetFloat(int id, float value) => m_properties.Set(id, value);
        public float GetFloat(int id) => m_properties.Get<float>(id);
        public void SetFloatArray(int id, float[] values) => m_properties.Set(id, values);
        public float[] GetFloatArray(int id) => m_properties.Get<float[]>(id);
        public void SetInteger(int id, int value) => m_properties.Set(id, value);
        public int GetInteger(int id) => m_properties.Get<int>(id);
        public void SetMatrix(int id, Matrix4x4 value) => m_properties.Set(id, value);
        public Matrix4x4 GetMatrix(int id) => m_properties.Get<Matrix4x4>(id);
        public void SetMatrixArray(int id, Matrix4x4[] values) => m_properties.Set(id, values);
        public Matrix4x4[] GetMatrixArray(int id) => m_properties.Get<Matrix4x4[]>(id);
        public void SetTexture(int id, Texture value) => m_properties.Set(id, value);
        public Texture GetTexture(int id) => m_properties.Get<Texture>(id);
        public void SetVector(int id, Vector4 value) => m_properties.Set(id, value);
        public Vector4 GetVector(int id) => m_properties.Get<Vector4>(id);
        public void SetVectorArray(int id, Vector4[] values) => m_properties.Set(id, values);
        public Vector4[] GetVectorArray(int id) => m_properties.Get<Vector4[]>(id);
    }
}
