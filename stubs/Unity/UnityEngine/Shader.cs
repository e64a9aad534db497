// Stand-in for the Unity engine's UnityEngine.Shader: a placeholder per name (nothing compiles or renders), and
// property names mapped to stable ids (from 1, in order of first use).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

        public static Shader Find(string name)
        {
            if (!s_shaders.TryGetValue(name, out var shader) || shader == null)
            {
                s_shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!s_ids.TryGetValue(name, out int id))
            {
                id = s_ids.Count + 1;
                s_ids.Add(name, id);
            }
            return id;
        }
    }
}
