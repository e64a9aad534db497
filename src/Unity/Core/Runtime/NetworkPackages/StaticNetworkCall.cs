/*
 * Keeps a static registry from command hash to handler and, on load, hooks the static RPC message
 * type into the client message handlers. The leading int of each incoming message selects the
 * registered handler.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public abstract class StaticNetworkCall
{
    static Dictionary<int, StaticNetworkCall> m_handlers = new();
    
    [RuntimeInitializeOnLoadMethod]
    static void Init()
    {
        ClientMessageHandlers.Add(MsgType.StaticRpcCommand, HandleInternal);
    }
    
    public static void Register(int cmdHash, StaticNetworkCall handler)
    {
        // Dictionary.Add throws on a duplicate hash, so two calls cannot share one.
        m_handlers.Add(cmdHash, handler);
    }

    static void HandleInternal(NetworkMessage msg)
    {
        int cmdHash = msg.reader.ReadInt32();

        if (!m_handlers.TryGetValue(cmdHash, out var handler))
        {
            Debug.LogError($"Invalid StaticRPC cmdHash: {cmdHash}");
            return;
        }

        handler.Handle(msg);
    }

    protected abstract void Handle(NetworkMessage msg);
}
