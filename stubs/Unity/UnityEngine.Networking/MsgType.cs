// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.MsgType: the message type numbers in use.
namespace UnityEngine.Networking
{
    public class MsgType
    {
        public const short ObjectSpawn = 3;
        public const short Owner = 4;
        public const short StaticRpcCommand = 48;
    }
}
