// Stand-in for the UNet fork's UnityEngine.Networking.INetworkSerializable: a value that writes and reads itself.
namespace UnityEngine.Networking
{
    public interface INetworkSerializable
    {
        void Serialize(NetworkWriter writer);
        void Deserialize(NetworkReader reader);
    }
}
