/*
 * Argument-less static RPC that sends an empty ValueTuple, either with an optional NetworkIdentity
 * context or to one connection.
 */
using UnityEngine.Networking;

public class StaticRpcCall : StaticNetworkCall<System.ValueTuple, CompositeSerializer>
{
    public StaticRpcCall(System.Action<System.ValueTuple> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(UnityEngine.Networking.NetworkIdentity contextObj = null)
    {
        CallRpc(contextObj, default);
    }

    public void CallRpc(UnityEngine.Networking.NetworkConnection target)
    {
        CallRpc(target, default);
    }
}
