// Stand-in for UNet's UnityEngine.Networking.NetworkServer (engine fork): whether the server runs and which identities it spawned.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    /// <summary>The server side: active between Listen and Shutdown; Spawn records the identity.</summary>
    public static class NetworkServer
    {
        private static bool s_active;
        private static readonly List<NetworkIdentity> s_spawned = new List<NetworkIdentity>();

        public static bool active => s_active;

        public static void Listen(int serverPort)
        {
            s_active = true;
        }

        public static void Shutdown()
        {
            s_active = false;
            foreach (NetworkIdentity identity in s_spawned)
            {
                identity.m_isServer = false;
            }
            s_spawned.Clear();
        }

        public static void Spawn(NetworkIdentity identity)
        {
            if (!s_active)
            {
                Debug.LogError("SpawnObject for " + identity + ", NetworkServer is not active. Cannot spawn objects without an active server.");
                return;
            }
            identity.m_isServer = true;
            s_spawned.Add(identity);
        }
    }
}
