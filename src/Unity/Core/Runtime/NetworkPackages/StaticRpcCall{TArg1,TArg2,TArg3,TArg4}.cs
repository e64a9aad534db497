/*
 * Client-bound call with four arguments: the handler receives them as one tuple serialized by
 * CompositeSerializer. The two CallRpc overloads pack the arguments into that tuple and send
 * through the base class, either with a context object that may be null or to a single connection.
 */
using UnityEngine.Networking;

public class StaticRpcCall<TArg1, TArg2, TArg3, TArg4> : StaticNetworkCall<(TArg1, TArg2, TArg3, TArg4), CompositeSerializer<TArg1, TArg2, TArg3, TArg4>>
{
    public StaticRpcCall(System.Action<(TArg1, TArg2, TArg3, TArg4)> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, UnityEngine.Networking.NetworkIdentity contextObj = null)
    {
        CallRpc(contextObj, (arg1, arg2, arg3, arg4));
    }

    public void CallRpc(TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, UnityEngine.Networking.NetworkConnection target)
    {
        CallRpc(target, (arg1, arg2, arg3, arg4));
    }
}
