// Stand-in for UNet's UnityEngine.Networking.NetworkBehaviour (engine fork): a script of a networked object.
namespace UnityEngine.Networking
{
    /// <summary>A script on an object with a NetworkIdentity.</summary>
    [RequireComponent(typeof(NetworkIdentity))]
    public class NetworkBehaviour : MonoBehaviour
    {
        public NetworkIdentity netIdentity => GetComponent<NetworkIdentity>();
    }
}
