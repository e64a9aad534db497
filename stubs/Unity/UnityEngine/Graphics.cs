// Stand-in for the Unity engine's UnityEngine.Graphics: DrawMesh is recorded in Drawn.Meshes, Blit copies pixels; nothing renders.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer, Camera camera, int submeshIndex, MaterialPropertyBlock properties)
        {
            Drawn.Meshes.Add((mesh, matrix, material, camera, properties));
        }

        /// <summary>Copies the texture's pixels into dest, sampling the nearest source pixel.</summary>
        public static void Blit(Texture2D source, RenderTexture dest)
        {
            var pixels = source.GetPixels();
            for (int y = 0; y < dest.height; y++)
            {
                for (int x = 0; x < dest.width; x++)
                {
                    dest.m_pixels[y * dest.width + x] = pixels[y * source.height / dest.height * source.width + x * source.width / dest.width];
                }
            }
        }
    }
}
