/*
 * Binds a handler delegate to a command hash and carries its payload over the network.
 * Constructing an instance registers it. The Call methods frame the payload as a static RPC
 * message (type, hash, serialized data) and send it. On the receiving side, Handle checks that it
 * runs on the expected side, deserializes with a fresh TSerializer and invokes the handler.
 * Commands go from client to server, and RPCs go from server to clients.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Networking;

public class StaticNetworkCall<TData, TSerializer> : StaticNetworkCall
    where TSerializer : struct, INetworkSerializer<TData>
{
    public readonly bool IsCommand;
    public readonly Action<TData> Handler;
    public readonly int ChannelId;
    public readonly bool RemoteOnly;
    public readonly int CmdHash;

    public StaticNetworkCall(bool isCommand, Action<TData> handler, int channelId, bool remoteOnly, int cmdHash)
    {
        IsCommand = isCommand;
        Handler = handler;
        ChannelId = channelId;
        RemoteOnly = remoteOnly;
        CmdHash = cmdHash;

        // A zero hash means none was given, so one is derived from the handler's declaring type
        // and method name; it must come out the same on every peer for messages to match.
        if (CmdHash == 0)
            CmdHash = GetMethodHash(handler.Method);

        Register(CmdHash, this);
    }

    public override string ToString()
    {
        if (Handler == null)
            return base.ToString();

        if (Handler.Target == null)
            return $"StaticNetworkCall[{Handler.Method.DeclaringType}.{Handler.Method.Name}]";
        else
            return $"StaticNetworkCall[{Handler.Target}, {Handler.Method.Name}]";
    }
    
    int GetMethodHash(MethodInfo method)
    {
        // The full type name and the method name are joined with no separator, so Foo.Bar plus Baz
        // gives "Foo.BarBaz", and each char is folded into the hash in order.
        var methodName = method.DeclaringType.FullName + method.Name;
        int methodHash = 0;
        
        for (int i = 0; i < methodName.Length; i++)
            methodHash = HashHelpers.Combine(methodHash, methodName[i]);

        return methodHash;
    }

    protected UnityEngine.Networking.NetworkWriter.Result WriteMessage(TData data, Span<byte> stackBuffer)
    {
        var temp = new UnityEngine.Networking.NetworkWriter.Data();
        var writer = new UnityEngine.Networking.NetworkWriter(stackBuffer, ref temp);

        // The message type and hash come first because HandleInternal reads them before
        // dispatching. The writer's pooled buffer is handed to the result, which callers dispose
        // after sending.
        writer.StartMessage(MsgType.StaticRpcCommand);
        writer.WriteInt32(CmdHash);

        var serializer = new TSerializer();
        serializer.Serialize(data, writer);

        writer.FinishMessage();

        return new UnityEngine.Networking.NetworkWriter.Result(writer.WrittenData, temp.PooledBuffer);
    }

    protected override void Handle(NetworkMessage msg)
    {
        if (IsCommand && !NetworkServer.active)
        {
            Debug.LogError("StaticNetworkCall command " + this + " received on client.");
            return;
        }

        if (!IsCommand && !NetworkClient.active)
        {
            Debug.LogError("StaticNetworkCall RPC " + this + " received on server.");
            return;
        }

        var serializer = new TSerializer();
        serializer.Deserialize(out var data, msg.reader);

        Handler.Invoke(data);
    }

    protected void CallCommand(TData data)
    {
        if (NetworkServer.active)
        {
            // On the server, invoke directly
            Handler.Invoke(data);
        }
        else
        {
            if (!RemoteOnly)
            {
                // Call handler directly as client can always see it's own commands
                Handler.Invoke(data);
            }

            // Sending needs an active client; with neither server nor client active, only the
            // local call above can happen.
            if (NetworkClient.active)
            {
                // The 128-byte stack buffer is the writer's initial storage; result is disposed at
                // the end of the block, after SendBytes.
                using var result = WriteMessage(data, stackalloc byte[128]);
                ClientScene.readyConnection.SendBytes(result.WrittenData, ChannelId);
            }
        }
    }

    protected void CallRpc(NetworkIdentity contextObj, TData data)
    {
        // Only the server may issue RPCs; on a client the call logs an error and does nothing.
        if (!NetworkServer.active)
        {
            Debug.LogError("StaticNetworkCall CallRpc called on client.");
            return;
        }

        using var result = WriteMessage(data, stackalloc byte[128]);
        NetworkServer.SendBytesToReady(contextObj, result.WrittenData, ChannelId, RemoteOnly);
    }

    protected void CallRpc(NetworkConnection target, TData data)
    {
        if (!NetworkServer.active)
        {
            Debug.LogError("StaticNetworkCall CallRpc called on client.");
            return;
        }

        using var result = WriteMessage(data, stackalloc byte[128]);
        target.SendBytes(result.WrittenData, ChannelId);
    }
}
