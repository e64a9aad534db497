// Stand-in for the Unity engine's UnityEngine.TerrainCollider: holds its terrain data.
namespace UnityEngine
{
    public class TerrainCollider : Collider
    {
        public TerrainData terrainData { get; set; }
    }
}
