// Stand-in for what the Unity engine would put on screen: nothing renders; the drawing calls of Graphics, GL, Gizmos
// and GUILayout are recorded here for a test to read. Host.Reset clears them.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Drawn
    {
        /// <summary>Graphics.DrawMesh calls.</summary>
        public static readonly List<(Mesh mesh, Matrix4x4 matrix, Material material, Camera camera, MaterialPropertyBlock properties)> Meshes = new List<(Mesh, Matrix4x4, Material, Camera, MaterialPropertyBlock)>();

        /// <summary>Gizmos lines, in world space (Gizmos.matrix applied).</summary>
        public static readonly List<(Vector3 from, Vector3 to)> GizmoLines = new List<(Vector3, Vector3)>();

        /// <summary>Gizmos wire spheres: centre in world space (Gizmos.matrix applied), radius.</summary>
        public static readonly List<(Vector3 center, float radius)> GizmoSpheres = new List<(Vector3, float)>();

        /// <summary>Gizmos wire cubes: centre in world space (Gizmos.matrix applied), size.</summary>
        public static readonly List<(Vector3 center, Vector3 size)> GizmoCubes = new List<(Vector3, Vector3)>();

        /// <summary>GL vertices given between GL.Begin and GL.End, with the colour current then.</summary>
        public static readonly List<(Vector3 vertex, Color color)> GLVertices = new List<(Vector3, Color)>();

        /// <summary>GUILayout labels of the last OnGUI passes.</summary>
        public static readonly List<string> Labels = new List<string>();

        /// <summary>The text of the GUILayout.Button that the user clicks: the next OnGUI pass gets a MouseUp event, in which that button answers true once.</summary>
        public static string Click;

        internal static void Clear()
        {
            Meshes.Clear();
            GizmoLines.Clear();
            GizmoSpheres.Clear();
            GizmoCubes.Clear();
            GLVertices.Clear();
            Labels.Clear();
            Click = null;
        }
    }
}
