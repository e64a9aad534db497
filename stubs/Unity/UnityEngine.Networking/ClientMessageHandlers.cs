// Stand-in for the UNet fork's UnityEngine.Networking.ClientMessageHandlers: the client's handlers by message type.
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public static class ClientMessageHandlers
    {
        private static readonly Dictionary<short, NetworkMessageDelegate> s_handlers = new Dictionary<short, NetworkMessageDelegate>();

        /// <summary>Sets the handler of a message type (a later one replaces an earlier).</summary>
        public static void Add(short msgType, NetworkMessageDelegate handler)
        {
            s_handlers[msgType] = handler;
        }

        internal static void Invoke(NetworkMessage msg)
        {
            if (s_handlers.TryGetValue(msg.msgType, out NetworkMessageDelegate handler))
            {
                handler(msg);
            }
            else
            {
                Debug.LogError("Unknown message type " + msg.msgType + " received by the client");
            }
        }
    }
}
