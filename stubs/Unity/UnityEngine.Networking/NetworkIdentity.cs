// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkIdentity: holds the netId given at spawn.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>Network identity of a GameObject; spawned identities are found by netId.</summary>
    public class NetworkIdentity : MonoBehaviour
    {
        internal static readonly Dictionary<uint, NetworkIdentity> s_spawned = new Dictionary<uint, NetworkIdentity>();

        private NetworkInstanceId m_netId;

        public NetworkInstanceId netId
        {
            get { return m_netId; }
            internal set { m_netId = value; }
        }
    }
}
