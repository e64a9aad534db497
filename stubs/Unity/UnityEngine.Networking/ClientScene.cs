// Stand-in for the UNet HLAPI UnityEngine.Networking.ClientScene: the local client's objects, local players and message dispatch.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class ClientScene
    {
        internal static readonly Dictionary<uint, NetworkIdentity> s_objects = new Dictionary<uint, NetworkIdentity>();
        private static readonly List<PlayerController> s_localPlayers = new List<PlayerController>();
        private static NetworkConnection s_fromServer;

        /// <summary>The client's connection to the server.</summary>
        public static NetworkConnection readyConnection { get; private set; }

        public static List<PlayerController> localPlayers => s_localPlayers;

        /// <summary>Connects the local client to the server through the connection that the server sends on.</summary>
        internal static void Connect(NetworkConnection fromServer)
        {
            Disconnect();
            s_fromServer = fromServer;
            readyConnection = new NetworkConnection { isReady = true };
            NetworkClient.active = true;
            ClientMessageHandlers.Add(MsgType.ObjectSpawn, OnObjectSpawn);
            ClientMessageHandlers.Add(MsgType.Owner, OnOwner);
        }

        internal static void Disconnect()
        {
            NetworkClient.active = false;
            s_fromServer = null;
            readyConnection = null;
            s_objects.Clear();
            s_localPlayers.Clear();
        }

        /// <summary>Reads each queued buffer from the server: messages of UInt16 body size + type + body.</summary>
        internal static void Update()
        {
            while (s_fromServer != null && s_fromServer.m_sent.TryDequeue(out byte[] bytes))
            {
                NetworkReader reader = new NetworkReader(bytes);
                while (reader.Position < reader.Length)
                {
                    int size = reader.ReadUInt16();
                    short msgType = (short)reader.ReadUInt16();
                    byte[] body = reader.ReadBytes(size).ToArray();
                    ClientMessageHandlers.Invoke(new NetworkMessage { msgType = msgType, reader = new NetworkReader(body, s_objects) });
                }
            }
        }

        /// <summary>netId, asset id, position, rotation, then the SyncVars: the client makes its own copy of the prefab.</summary>
        private static void OnObjectSpawn(NetworkMessage msg)
        {
            NetworkInstanceId netId = new NetworkInstanceId(msg.reader.ReadPackedUInt32());
            NetworkHash128 assetId = msg.reader.ReadNetworkHash128();
            Vector3 position = msg.reader.ReadVector3();
            Quaternion rotation = msg.reader.ReadQuaternion();
            NetworkIdentity prefab = DefaultPrefabSpawner.Instance.GetPrefab(assetId);
            if (prefab == null)
            {
                Debug.LogError("Failed to spawn netId " + netId.Value + ": no prefab for asset " + assetId);
                return;
            }
            Object.Instantiate(prefab, position, rotation).ApplySpawnPayload(msg.reader, netId);
        }

        /// <summary>The object with the netId read becomes a local player of this client.</summary>
        private static void OnOwner(NetworkMessage msg)
        {
            if (!s_objects.TryGetValue(msg.reader.ReadPackedUInt32(), out NetworkIdentity identity))
            {
                return;
            }
            identity.isLocalPlayer = true;
            s_localPlayers.Add(new PlayerController { unetView = identity });
            foreach (NetworkBehaviour behaviour in identity.gameObject.GetComponents<NetworkBehaviour>())
            {
                behaviour.OnStartLocalPlayer();
            }
        }
    }
}
