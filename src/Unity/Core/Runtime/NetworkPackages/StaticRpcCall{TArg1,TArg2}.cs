/*
 * Two-argument client-bound call: CallRpc packs both values into a tuple serialized by
 * CompositeSerializer and sends it either with an optional context object or to one connection.
 */
using UnityEngine.Networking;

public class StaticRpcCall<TArg1, TArg2> : StaticNetworkCall<(TArg1, TArg2), CompositeSerializer<TArg1, TArg2>>
{
    public StaticRpcCall(System.Action<(TArg1, TArg2)> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(TArg1 arg1, TArg2 arg2, UnityEngine.Networking.NetworkIdentity contextObj = null)
    {
        base.CallRpc(contextObj, (arg1, arg2));
    }

    public void CallRpc(TArg1 arg1, TArg2 arg2, UnityEngine.Networking.NetworkConnection target)
    {
        base.CallRpc(target, (arg1, arg2));
    }
}
