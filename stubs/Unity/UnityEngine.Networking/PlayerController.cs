// Stand-in for the UNet HLAPI UnityEngine.Networking.PlayerController: a local player object of a client.
namespace UnityEngine.Networking
{
    public class PlayerController
    {
        public NetworkIdentity unetView;
    }
}
