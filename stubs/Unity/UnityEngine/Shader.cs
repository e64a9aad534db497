// Stand-in for the Unity engine's UnityEngine.Shader: a placeholder per name, property ids by name; nothing compiles or renders.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();
        private static readonly Dictionary<string, int> s_propertyIds = new Dictionary<string, int>();

        /// <summary>A unique id per property name, the same for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            if (!s_propertyIds.TryGetValue(name, out var id))
            {
                s_propertyIds[name] = id = s_propertyIds.Count + 1;
            }
            return id;
        }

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
