// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkMessage: one received message, its type and body reader.
namespace UnityEngine.Networking
{
    public class NetworkMessage
    {
        public short msgType;
        public NetworkReader reader;
    }
}
