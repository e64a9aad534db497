// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkServer: whether the server runs; spawning gives identities their netIds.
namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        private static uint s_nextNetId = 1;
        private static bool s_active;

        /// <summary>True between Listen and Shutdown.</summary>
        public static bool active => s_active;

        public static void Listen(int serverPort)
        {
            s_active = true;
        }

        public static void Shutdown()
        {
            s_active = false;
        }

        /// <summary>Gives the identity the next netId and makes it findable by that id.</summary>
        public static void Spawn(NetworkIdentity identity)
        {
            identity.netId = new NetworkInstanceId(s_nextNetId++);
            NetworkIdentity.s_spawned[identity.netId.Value] = identity;
        }
    }
}
