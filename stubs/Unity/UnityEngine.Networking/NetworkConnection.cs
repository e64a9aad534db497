// Stand-in for the UNet HLAPI (forked) UnityEngine.Networking.NetworkConnection: one link between server and a client; sent bytes wait in it until the receiving side reads them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Networking
{
    public class NetworkConnection
    {
        internal readonly Queue<byte[]> m_sent = new Queue<byte[]>();

        /// <summary>Whether the server sends this connection's client the messages for ready clients.</summary>
        public bool isReady { get; internal set; }

        /// <summary>Queues a copy of the bytes for the other end.</summary>
        public void SendBytes(ArraySegment<byte> data, int channelId)
        {
            m_sent.Enqueue(data.ToArray());
        }
    }
}
