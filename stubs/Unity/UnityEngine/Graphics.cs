// Stand-in for the Unity engine's UnityEngine.Graphics: DrawMesh is recorded in Drawn.Meshes; nothing renders.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties)
        {
            Drawn.Meshes.Add((mesh, matrix, material, camera, properties));
        }
    }
}
