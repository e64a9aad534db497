// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkClient: whether a client is connected.
namespace UnityEngine.Networking
{
    public class NetworkClient
    {
        /// <summary>True while the local client is connected (NetworkManager.StartHost to StopHost).</summary>
        public static bool active { get; internal set; }
    }
}
