// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkMessageDelegate: a handler of one message type.
namespace UnityEngine.Networking
{
    public delegate void NetworkMessageDelegate(NetworkMessage netMsg);
}
