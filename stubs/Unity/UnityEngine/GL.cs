// Stand-in for the Unity engine's UnityEngine.GL: immediate-mode vertices are recorded in Drawn.GLVertices.
namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;

        private static bool s_drawing;
        private static UnityEngine.Color s_color = UnityEngine.Color.white;

        /// <summary>
        /// The mode is ignored in this stub, unlike Unity, where it sets which primitives (such as
        /// LINES) the vertices form.
        /// </summary>
        public static void Begin(int mode)
        {
            s_drawing = true;
        }

        public static void Color(UnityEngine.Color color)
        {
            s_color = color;
        }

        public static void Vertex3(float x, float y, float z)
        {
            if (s_drawing)
            {
                Drawn.GLVertices.Add((new Vector3(x, y, z), s_color));
            }
        }

        public static void End()
        {
            s_drawing = false;
        }
    }
}
