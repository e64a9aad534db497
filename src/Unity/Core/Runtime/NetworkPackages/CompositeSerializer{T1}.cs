using UnityEngine.Networking;

/// <summary>Serializer of a call's arguments: its one argument, each in the network form of its type.</summary>
public struct CompositeSerializer<T1> : INetworkSerializer<T1>
{
    /// <summary>
    /// Passes straight to NetworkSerializer&lt;T1&gt;, adding nothing to the value's wire form.
    /// </summary>
    public void Serialize(in T1 value, NetworkWriter writer)
    {
        NetworkSerializer<T1>.Default.Serialize(value, writer);
    }

    public void Deserialize(out T1 value, NetworkReader reader)
    {
        NetworkSerializer<T1>.Default.Deserialize(out value, reader);
    }
}
