// Stand-in for UNet's UnityEngine.Networking.NetworkIdentity (engine fork): the networked object, marked when the server spawns it.
namespace UnityEngine.Networking
{
    /// <summary>Identity of a networked object; isServer once NetworkServer.Spawn took it.</summary>
    [DisallowMultipleComponent]
    public class NetworkIdentity : MonoBehaviour
    {
        internal bool m_isServer;

        public bool isServer => m_isServer;
    }
}
