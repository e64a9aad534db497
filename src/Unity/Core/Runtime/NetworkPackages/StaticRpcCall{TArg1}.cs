/*
 * Single-argument client-bound call: the payload is the value itself rather than a tuple,
 * serialized by CompositeSerializer and sent with an optional context object or to one connection.
 */
using UnityEngine.Networking;

public class StaticRpcCall<TArg1> : StaticNetworkCall<TArg1, CompositeSerializer<TArg1>>
{
    public StaticRpcCall(System.Action<TArg1> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(TArg1 arg1, UnityEngine.Networking.NetworkIdentity contextObj = null)
    {
        base.CallRpc(contextObj, arg1);
    }

    public void CallRpc(TArg1 arg1, UnityEngine.Networking.NetworkConnection target)
    {
        base.CallRpc(target, arg1);
    }
}
