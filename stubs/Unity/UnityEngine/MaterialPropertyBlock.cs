// Stand-in for the Unity engine's UnityEngine.MaterialPropertyBlock: holds the values set by property id or name.
namespace UnityEngine
{
    public sealed class MaterialPropertyBlock
    {
        internal readonly ShaderProperties m_properties = new ShaderProperties();

        public void SetVector(string name, Vector4 value) => SetVector(Shader.PropertyToID(name), value);

        public Vector4 GetVector(string name) => GetVector(Shader.PropertyToID(name));

        public bool isEmpty => m_properties.isEmpty;

        public void Clear() => m_properties.Clear();

        /// <summary>
        /// Only colors and vectors take a property name in this stub. Unity also has name overloads
        /// for the float, integer, matrix, texture and array setters and getters, so those must be
        /// called here with Shader.PropertyToID(name).
        /// </summary>
        public void SetColor(string name, Color value) => SetColor(Shader.PropertyToID(name), value);
        public Color GetColor(string name) => GetColor(Shader.PropertyToID(name));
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
