using System.Collections.Generic;

using Rock.Unity;
using Unity.AI.Navigation;

using UnityEngine.Serialization;

namespace UnityEngine.AI
{
    /// <summary>
    /// Modify the NavMesh area
    /// </summary>
    [ExecuteInEditMode]
    [AddComponentMenu("Navigation/Nav Mesh Modifier Voxels", 31)]
    public class NavMeshModifierVoxels : NavMeshSourceProvider
    {
        /// <summary>
        /// NavMesh area this modifier changes. Can be any built-in area type or a user defined area between 3 and 31 (asuming all built-in areas are also in use).
        /// </summary>
        /// <remarks>Defaults to area 1, which is not walkable.</remarks>
        [SerializeField]
        [NavMeshArea]
        int m_area = 1;

        /// <summary>
        /// Agent IDs this modifier applies to. This can be used to manipulate the edges of a specific agent, even if it is 
        /// currently overridden by global area settings.
        /// </summary>
        /// <remarks>When the array is empty, all agent types are affected.</remarks>
        [SerializeField]
        [NavMeshAgentId]
        [Tooltip("When empty all agents are affected")]
        int[] m_affectedAgents = EmptyArray<int>.Value;

        [SerializeField]
        [NotNull]
        VoxelDataAsset m_voxelData;

        public int[] AffectedAgents { get { return m_affectedAgents; } set { m_affectedAgents = value; } }
        public VoxelDataAsset VoxelData { get { return m_voxelData; } set { m_voxelData = value; } }

        /// <summary>
        /// Checks if this modifier affects a specific agent type.
        /// </summary>
        /// <param name="agentTypeID">Agent type ID, see <see cref="NavMesh.CalculatePath"/>.</param>
        /// <returns>True if this modifier affects the specified agent.</returns>
        public bool AffectsAgentType(int agentTypeID)
        {
            return m_affectedAgents.Length == 0 || m_affectedAgents.Contains(agentTypeID);
        }

        public override void GetSources(int agentTypeID, List<NavMeshBuildSource> resultList)
        {
            if (m_voxelData != null && AffectsAgentType(agentTypeID))
            {
                foreach (BoundsI b in m_voxelData.Boxes)
                {
                    Vector3 p = transform.TransformPoint(b.Center * m_voxelData.VoxelSize);
                    Vector3 size = Vector3.Scale((b.Size + 1) * m_voxelData.VoxelSize, transform.lossyScale);
                    resultList.AddModifier(m_area, p, transform.rotation, size);
                }
            }
        }

        void Start()
        {

        }

        void OnDrawGizmosSelected()
        {
            if (isActiveAndEnabled && m_voxelData != null)
            {
                Gizmos.matrix = transform.localToWorldMatrix;

                foreach (BoundsI b in m_voxelData.Boxes)
                {
                    Gizmos.DrawWireCube(b.Center * m_voxelData.VoxelSize, (b.Size + 1) * m_voxelData.VoxelSize);
                }
            }
        }
    }
}
