// Stand-in for the Unity engine's UnityEngine.Gizmos: only the members that src/ calls.
namespace UnityEngine
{
    /// <summary>Editor debug drawing: keeps matrix and color; lines, wire spheres and wire cubes are recorded in Drawn.</summary>
    public static class Gizmos
    {
        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static Color color { get; set; } = Color.white;

        public static void DrawLine(Vector3 from, Vector3 to)
        {
            Drawn.GizmoLines.Add((matrix.MultiplyPoint(from), matrix.MultiplyPoint(to)));
        }

        /// <summary>
        /// Radius ignores matrix scale, which Unity applies.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
            Drawn.GizmoSpheres.Add((matrix.MultiplyPoint(center), radius));
        }

        public static void DrawWireCube(Vector3 center, Vector3 size)
        {
            Drawn.GizmoCubes.Add((matrix.MultiplyPoint(center), size));
        }
    }
}
