// Stand-in for the Unity engine's UnityEngine.Material: holds its shader; SetPass makes it the one GL draws with.
namespace UnityEngine
{
    public class Material : Object
    {
        public Material(Shader shader)
        {
            this.shader = shader;
        }

        public Shader shader { get; set; }

        public bool SetPass(int pass)
        {
            GL.s_material = this;
            return pass == 0;
        }
    }
}
