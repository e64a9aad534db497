// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkServer: spawning gives identities their netIds.
namespace UnityEngine.Networking
{
    public static class NetworkServer
    {
        private static uint s_nextNetId = 1;

        /// <summary>Gives the identity the next netId and makes it findable by that id.</summary>
        public static void Spawn(NetworkIdentity identity)
        {
            identity.netId = new NetworkInstanceId(s_nextNetId++);
            NetworkIdentity.s_spawned[identity.netId.Value] = identity;
        }
    }
}
