/*
 * Three-argument form of the client-bound call: the arguments travel as one tuple written by
 * CompositeSerializer. The handler gets the tuple, and the CallRpc overloads differ only in taking
 * a context object or a target connection.
 */
using UnityEngine.Networking;

public class StaticRpcCall<TArg1, TArg2, TArg3> : StaticNetworkCall<(TArg1, TArg2, TArg3), CompositeSerializer<TArg1, TArg2, TArg3>>
{
    public StaticRpcCall(System.Action<(TArg1, TArg2, TArg3)> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(TArg1 arg1, TArg2 arg2, TArg3 arg3, UnityEngine.Networking.NetworkIdentity contextObj = null)
    {
        CallRpc(contextObj, (arg1, arg2, arg3));
    }

    public void CallRpc(TArg1 arg1, TArg2 arg2, TArg3 arg3, UnityEngine.Networking.NetworkConnection target)
    {
        CallRpc(target, (arg1, arg2, arg3));
    }
}
