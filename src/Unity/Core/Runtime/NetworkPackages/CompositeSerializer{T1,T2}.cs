using UnityEngine.Networking;

/// <summary>Serializer of a call's arguments: the arguments in order, each in the network form of its type.</summary>
public struct CompositeSerializer<T1, T2> : INetworkSerializer<(T1, T2)>
{
    /// <summary>
    /// Written back to back with no tag, so both ends need the same type arguments.
    /// </summary>
    public void Serialize(in (T1, T2) value, NetworkWriter writer)
    {
        NetworkSerializer<T1>.Default.Serialize(value.Item1, writer);
        NetworkSerializer<T2>.Default.Serialize(value.Item2, writer);
    }

    public void Deserialize(out (T1, T2) value, NetworkReader reader)
    {
        value = default;
        // Reads in the order Serialize writes; keep the two in step.
        NetworkSerializer<T1>.Default.Deserialize(out value.Item1, reader);
        NetworkSerializer<T2>.Default.Deserialize(out value.Item2, reader);
    }
}
