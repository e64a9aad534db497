/*
 * Writes a value to a NetworkWriter and reads it back from a NetworkReader.
 */
using UnityEngine.Networking;

public interface INetworkSerializer<T>
{
    void Serialize(in T value, NetworkWriter writer);
    void Deserialize(out T value, NetworkReader reader);
}
