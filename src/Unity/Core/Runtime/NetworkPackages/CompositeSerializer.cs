using UnityEngine.Networking;

/// <summary>Serializer of a call without arguments: writes nothing.</summary>
public struct CompositeSerializer : INetworkSerializer<System.ValueTuple>
{
    public void Serialize(in System.ValueTuple value, NetworkWriter writer)
    {
        // No arguments: the message ends with the call's hash.
    }

    public void Deserialize(out System.ValueTuple value, NetworkReader reader)
    {
        value = default;
    }
}
