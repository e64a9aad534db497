// Stand-in for the Unity engine's UnityEngine.AI.NavMeshBuildSource: only the members that src/ calls.
namespace UnityEngine.AI
{
    /// <summary>One input of a NavMesh build: a shape posed by transform, or a modifier box that changes the area.</summary>
    public struct NavMeshBuildSource
    {
        public NavMeshBuildSourceShape shape;
        public Matrix4x4 transform;
        public Vector3 size;
        public int area;
        public Object sourceObject;
        public Component component;
    }

    public enum NavMeshBuildSourceShape
    {
        Mesh,
        Box = 2,
        ModifierBox = 5,
    }

    public enum NavMeshCollectGeometry
    {
        RenderMeshes,
        PhysicsColliders,
    }

    /// <summary>Per-object override of what a source collection gathers; the stand-in's collection takes none.</summary>
    public struct NavMeshBuildMarkup
    {
    }

    public struct NavMeshBuildSettings
    {
        public int agentTypeID;
        public float agentRadius;
        public float agentSlope;
        public bool overrideTileSize;
        public int tileSize;
        public bool overrideVoxelSize;
        public float voxelSize;
        public float minRegionArea;
    }

    public struct NavMeshHit
    {
        public Vector3 position;
        public float distance;
        public int mask;
        public bool hit;
    }

    public struct NavMeshQueryFilter
    {
        public int agentTypeID;
        public int areaMask;
    }

    public enum NavMeshPathStatus
    {
        PathInvalid = 2,
    }
}
