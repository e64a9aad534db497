// Stand-in for the Unity engine's UnityEngine.Shader: property names mapped to stable ids (from 1, in order of first use).
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> s_ids = new Dictionary<string, int>();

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
