/// <summary>
/// RPC that sends a caller-defined payload with a caller-chosen struct serializer. Each CallRpc
/// overload forwards to the base, with or without a target connection, and the constructor reorders
/// channelId before remoteOnly.
/// </summary>
public class RpcCallRaw<TBehaviour, TData, TSerializer> : NetworkCall<TBehaviour, TData, TSerializer>
    where TBehaviour : UnityEngine.Networking.NetworkBehaviour
    where TSerializer : struct, INetworkSerializer<TData>
{
    public RpcCallRaw(System.Action<TBehaviour, TData> handler, bool remoteOnly = false, int channelId = 0, int cmdHash = 0)
        : base(false, handler, channelId, remoteOnly, cmdHash)
    {
    }

    public void CallRpc(TBehaviour behaviour, TData data)
    {
        base.CallRpc(behaviour, data);
    }

    public void CallRpc(TBehaviour behaviour, TData data, UnityEngine.Networking.NetworkConnection target)
    {
        base.CallRpc(target, behaviour, data);
    }
}
