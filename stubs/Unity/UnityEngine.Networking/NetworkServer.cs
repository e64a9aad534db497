// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkServer: whether the server runs, its connections, spawning and sending to ready clients.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        private static readonly List<NetworkConnection> s_connections = new List<NetworkConnection>();
        private static uint s_nextNetId = 1;
        private static bool s_active;

        /// <summary>True between Listen and Shutdown.</summary>
        public static bool active => s_active;

        /// <summary>The host's own client connection (null without a local client).</summary>
        internal static NetworkConnection localConnection { get; set; }

        public static IReadOnlyList<NetworkConnection> connections => s_connections;

        public static void Listen(int serverPort)
        {
            Shutdown();
            s_active = true;
        }

        public static void Shutdown()
        {
            s_active = false;
            s_connections.Clear();
            localConnection = null;
            NetworkIdentity.s_spawned.Clear();
        }

        /// <summary>Adds a client's connection (not ready until the client says so).</summary>
        public static void AddExternalConnection(NetworkConnection connection)
        {
            s_connections.Add(connection);
        }

        /// <summary>To every ready connection (the observers of contextObj are all of them), without the host's own when remoteOnly.</summary>
        public static void SendBytesToReady(NetworkIdentity contextObj, ArraySegment<byte> data, int channelId, bool remoteOnly)
        {
            foreach (NetworkConnection connection in s_connections)
            {
                if (connection.isReady && !(remoteOnly && connection == localConnection))
                {
                    connection.SendBytes(data, channelId);
                }
            }
        }

        /// <summary>Gives the identity the next netId, makes it findable by that id and tells the ready clients to spawn it.</summary>
        public static void Spawn(NetworkIdentity identity)
        {
            identity.netId = new NetworkInstanceId(s_nextNetId++);
            NetworkIdentity.s_spawned[identity.netId.Value] = identity;
            if (s_connections.Count == 0)
            {
                return;
            }
            NetworkWriter writer = new NetworkWriter();
            writer.StartMessage(MsgType.ObjectSpawn);
            writer.WritePackedUInt32(identity.netId.Value);
            writer.WriteNetworkHash128(DefaultPrefabSpawner.Instance.GetAssetId(identity));
            writer.WriteVector3(identity.transform.position);
            writer.WriteQuaternion(identity.transform.rotation);
            identity.UNetSerializeAllVars(writer);
            writer.FinishMessage();
            SendBytesToReady(identity, writer.WrittenData, 0, false);
        }

        /// <summary>Spawns the player object and makes it the local player of the connection's client.</summary>
        public static void AddPlayerForConnection(NetworkConnection connection, GameObject player, short playerControllerId)
        {
            NetworkIdentity identity = player.GetComponent<NetworkIdentity>();
            Spawn(identity);
            NetworkWriter writer = new NetworkWriter();
            writer.StartMessage(MsgType.Owner);
            writer.WritePackedUInt32(identity.netId.Value);
            writer.FinishMessage();
            connection.SendBytes(writer.WrittenData, 0);
        }
    }
}
