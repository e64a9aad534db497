/*
 * Typed four-argument RPC that packs its arguments into a value tuple, serialized by
 * CompositeSerializer, and hands it to NetworkCall.
 */
using UnityEngine.Networking;

public class RpcCall<TBehaviour, TArg1, TArg2, TArg3, TArg4> : NetworkCall<TBehaviour, (TArg1, TArg2, TArg3, TArg4), CompositeSerializer<TArg1, TArg2, TArg3, TArg4>>
    where TBehaviour : UnityEngine.Networking.NetworkBehaviour
{
    public RpcCall(System.Action<TBehaviour, (TArg1, TArg2, TArg3, TArg4)> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(TBehaviour behaviour, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
    {
        CallRpc(behaviour, (arg1, arg2, arg3, arg4));
    }

    /// <summary>
    /// The base overload takes the target connection before the behaviour.
    /// </summary>
    public void CallRpc(TBehaviour behaviour, UnityEngine.Networking.NetworkConnection target, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4)
    {
        CallRpc(target, behaviour, (arg1, arg2, arg3, arg4));
    }
}
