/*
 * Registers a call under a 32-bit hash when constructed, builds its messages and dispatches the
 * ones it receives. A message is the StaticRpcCommand type, the hash, the target's network
 * identity, one byte for the behaviour's position among that object's TBehaviour components, then
 * the arguments through TSerializer. Handle reads these back in the same order and invokes Handler
 * on the receiving side's matching component. IsCommand decides which side may receive it, and
 * CallRpc sends only from an active server, either to the object's ready connections or to one
 * given connection.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// An RPC addressed to one NetworkBehaviour: the message names the behaviour's object (netId) and its index among the
/// object's TBehaviour components, and each client runs the handler on its own copy of that behaviour.
/// </summary>
public class NetworkCall<TBehaviour, TData, TSerializer> : StaticNetworkCall
    where TBehaviour : NetworkBehaviour
    where TSerializer : struct, INetworkSerializer<TData>
{
    public readonly bool IsCommand;
    public readonly Action<TBehaviour, TData> Handler;
    public readonly int ChannelId;
    public readonly bool RemoteOnly;
    public readonly int CmdHash;

    public NetworkCall(bool isCommand, Action<TBehaviour, TData> handler, int channelId, bool remoteOnly, int cmdHash)
    {
        IsCommand = isCommand;
        Handler = handler;
        ChannelId = channelId;
        RemoteOnly = remoteOnly;
        CmdHash = cmdHash;

        // A cmdHash of 0 means the hash is derived. Each character of the declaring type's full
        // name, followed by the method name, is folded in order through HashHelpers.Combine,
        // starting from 0.
        if (CmdHash == 0)
        {
            var methodName = handler.Method.DeclaringType.FullName + handler.Method.Name;
            for (int i = 0; i < methodName.Length; i++)
                CmdHash = HashHelpers.Combine(CmdHash, methodName[i]);
        }

        Register(CmdHash, this);
    }

    public override string ToString()
    {
        return $"NetworkCall[{Handler.Method.DeclaringType}.{Handler.Method.Name}]";
    }

    private NetworkWriter.Result WriteMessage(TBehaviour behaviour, TData data, Span<byte> stackBuffer)
    {
        var temp = new NetworkWriter.Data();
        var writer = new NetworkWriter(stackBuffer, ref temp);

        writer.StartMessage(MsgType.StaticRpcCommand);
        writer.WriteInt32(CmdHash);
        writer.WriteNetworkIdentity(behaviour.netIdentity);
        // Position of this component in the GetComponents order; Handle indexes the same order on
        // the receiving object to find its own copy.
        writer.WriteByte((byte)Array.IndexOf(behaviour.gameObject.GetComponents<TBehaviour>(), behaviour));

        var serializer = new TSerializer();
        serializer.Serialize(data, writer);

        writer.FinishMessage();

        return new NetworkWriter.Result(writer.WrittenData, temp.PooledBuffer);
    }

    protected override void Handle(NetworkMessage msg)
    {
        // Commands are handled only on an active server and RPCs only on an active client. A
        // message that arrives on the wrong side is logged and dropped before its body is read.
        if (IsCommand ? !NetworkServer.active : !NetworkClient.active)
        {
            Debug.LogError(this + (IsCommand ? " command received on client." : " RPC received on server."));
            return;
        }

        // The read order mirrors WriteMessage: identity, then the component index byte, then the
        // arguments.
        var identity = msg.reader.ReadNetworkIdentity();
        int index = msg.reader.ReadByte();
        // For an unknown object the arguments are left unread and the handler does not run.
        if (identity == null)
        {
            Debug.LogError(this + " received for an object that does not exist.");
            return;
        }

        var serializer = new TSerializer();
        serializer.Deserialize(out var data, msg.reader);

        Handler.Invoke(identity.gameObject.GetComponents<TBehaviour>()[index], data);
    }

    protected void CallRpc(TBehaviour behaviour, TData data)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError(this + " CallRpc called on client.");
            return;
        }

        // The writer starts on 128 bytes of stack; the result is disposed when the method returns,
        // after the send.
        using var result = WriteMessage(behaviour, data, stackalloc byte[128]);
        NetworkServer.SendBytesToReady(behaviour.netIdentity, result.WrittenData, ChannelId, RemoteOnly);
    }

    protected void CallRpc(NetworkConnection target, TBehaviour behaviour, TData data)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError(this + " CallRpc called on client.");
            return;
        }

        using var result = WriteMessage(behaviour, data, stackalloc byte[128]);
        target.SendBytes(result.WrittenData, ChannelId);
    }
}
