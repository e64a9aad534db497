/*
 * Adapts INetworkSerializable structs to INetworkSerializer.
 */
using UnityEngine.Networking;

public struct StructSerializer<T> : INetworkSerializer<T>
    where T : struct, UnityEngine.Networking.INetworkSerializable
{
    public void Serialize(in T value, NetworkWriter writer)
    {
        // The in parameter is read-only, so Serialize runs on a mutable copy.
        T temp = value;
        temp.Serialize(writer);
    }

    public void Deserialize(out T value, NetworkReader reader)
    {
        value = default(T);
        value.Deserialize(reader);
    }

    void INetworkSerializer<T>.Serialize(in T value, NetworkWriter writer)
    {
        Serialize(in value, writer);
    }
}
