// Stand-in for Unity's AI Navigation package (Unity.AI.Navigation): NavMeshSurface and NavMeshLink hold their settings.
using UnityEngine;
using UnityEngine.AI;

namespace Unity.AI.Navigation
{
    /// <summary>
    /// The AI Navigation package also names All as 0, which is the default of collectObjects; in
    /// this stub, 0 has no name.
    /// </summary>
    public enum CollectObjects
    {
        Volume = 1,
        Children = 2,
    }

    public class NavMeshSurface : MonoBehaviour
    {
        public NavMeshData navMeshData { get; set; }
        public int agentTypeID { get; set; }
        public int defaultArea { get; set; }
        public float voxelSize { get; set; }
        public int tileSize { get; set; } = 256;
        public float minRegionArea { get; set; } = 2;
        public CollectObjects collectObjects { get; set; }
        public NavMeshCollectGeometry useGeometry { get; set; }
        public LayerMask layerMask { get; set; } = ~0;
        public bool ignoreNavMeshAgent { get; set; } = true;
        public bool ignoreNavMeshObstacle { get; set; } = true;
    }

    public class NavMeshLink : MonoBehaviour
    {
        public int area { get; set; }
        public Vector3 startPoint { get; set; }
        public Vector3 endPoint { get; set; }
    }
}
