// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkManager: starts host mode and delivers the local client's messages each frame.
namespace UnityEngine.Networking
{
    public class NetworkManager : MonoBehaviour
    {
        /// <summary>True while no remote peer takes part: offline, or hosting with only the local client.</summary>
        public static bool IsSingleplayer => NetworkServer.active ? NetworkServer.connections.Count == (NetworkServer.localConnection != null ? 1 : 0) : !NetworkClient.active;

        /// <summary>Server plus a local client on a ready local connection.</summary>
        public void StartHost()
        {
            NetworkServer.Listen(7777);
            NetworkConnection toClient = new NetworkConnection { isReady = true };
            NetworkServer.localConnection = toClient;
            NetworkServer.AddExternalConnection(toClient);
            ClientScene.Connect(toClient);
        }

        public void StopHost()
        {
            ClientScene.Disconnect();
            NetworkServer.Shutdown();
        }

        private void Update()
        {
            ClientScene.Update();
        }
    }
}
