// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkMessage: one received message, its type, body reader and connection.
namespace UnityEngine.Networking
{
    public class NetworkMessage
    {
        public short msgType;
        public NetworkConnection conn;
        public NetworkReader reader;
    }
}
