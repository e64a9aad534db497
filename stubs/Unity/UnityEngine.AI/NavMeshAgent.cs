// Stand-in for the Unity engine's UnityEngine.AI.NavMeshAgent: holds the agent's settings and state; no steering runs.
namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public int agentTypeID { get; set; }
        public int areaMask { get; set; } = -1;
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120;
        public float baseOffset { get; set; }
        public float height { get; set; } = 2;
        public float radius { get; set; } = 0.5f;
        public float stoppingDistance { get; set; }
        /// <summary>
        /// In Unity, remainingDistance, pathPending, pathStatus, isOnOffMeshLink and
        /// currentOffMeshLinkData are read-only and come from pathfinding; here the host sets them.
        /// </summary>
        public float remainingDistance { get; set; }
        public Vector3 velocity { get; set; }
        public bool pathPending { get; set; }
        public NavMeshPathStatus pathStatus { get; set; }
        public Vector3 nextPosition { get; set; }
        public Object navMeshOwner { get; set; }
        public OffMeshLinkData currentOffMeshLinkData { get; set; }
        public bool isOnOffMeshLink { get; set; }

        public void CompleteOffMeshLink()
        {
            isOnOffMeshLink = false;
            currentOffMeshLinkData = default;
        }

        /// <summary>Samples the NavMesh under nextPosition: the hit's mask is the area found there.</summary>
        public bool SamplePathPosition(int passableMask, float maxDistance, out NavMeshHit hit)
        {
            // Unity traces along the agent's path up to maxDistance; this stub takes the nearest
            // NavMesh point to nextPosition instead.
            return NavMesh.SamplePosition(nextPosition, out hit, Mathf.Max(maxDistance, height), passableMask & areaMask);
        }
    }

    public struct OffMeshLinkData
    {
        public bool activated { get; set; }
        public Vector3 endPos { get; set; }
        public Object owner { get; set; }
    }

    public class NavMeshObstacle : Behaviour
    {
    }
}
