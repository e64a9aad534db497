// Stand-in for the Unity engine's UnityEngine.Shader: a placeholder per name; nothing compiles or renders.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out var shader) || shader == null)
            {
                s_shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }
}
