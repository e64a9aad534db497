// Stand-in for the UNet HLAPI UnityEngine.Networking.NetworkInstanceId: the network id of a spawned object.
namespace UnityEngine.Networking
{
    public struct NetworkInstanceId
    {
        private readonly uint m_value;

        public NetworkInstanceId(uint value)
        {
            m_value = value;
        }

        public uint Value => m_value;
    }
}
