// Stand-in for the Unity engine's UnityEngine.Material: holds its shader, main texture and the property values set by id;
// SetPass makes it the one GL draws with. Nothing is rendered.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<int, Vector4> m_vectors = new Dictionary<int, Vector4>();
        private readonly Dictionary<int, float> m_floats = new Dictionary<int, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public Texture mainTexture { get; set; }

        public Vector4 GetVector(int nameID) => m_vectors.GetValueOrDefault(nameID);

        public void SetVector(int nameID, Vector4 value) => m_vectors[nameID] = value;

        public float GetFloat(int nameID) => m_floats.GetValueOrDefault(nameID);

        public void SetFloat(int nameID, float value) => m_floats[nameID] = value;

        public bool SetPass(int pass)
        {
            GL.s_material = this;
            return pass == 0;
        }
    }
}
