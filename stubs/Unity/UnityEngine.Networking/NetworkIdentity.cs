// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkIdentity: holds the netId given at spawn and the state of its scripts.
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

        public bool isLocalPlayer { get; internal set; }

        /// <summary>The initial state of every NetworkBehaviour of the object, in component order.</summary>
        public void UNetSerializeAllVars(NetworkWriter writer)
        {
            foreach (NetworkBehaviour behaviour in gameObject.GetComponents<NetworkBehaviour>())
            {
                behaviour.OnSerialize(writer, true);
            }
        }

        /// <summary>Client side of a spawn: takes the netId, becomes findable by it and reads the initial state.</summary>
        public void ApplySpawnPayload(NetworkReader reader, NetworkInstanceId netId)
        {
            m_netId = netId;
            ClientScene.s_objects[netId.Value] = this;
            foreach (NetworkBehaviour behaviour in gameObject.GetComponents<NetworkBehaviour>())
            {
                behaviour.OnDeserialize(reader, true);
            }
        }
    }
}
