using Rock.Unity;
using UnityEngine.Networking;

// Temporary: the two members of NetworkReaderWriterExtensions (NetworkDefinitionExtensions.cs, A14) that A10 calls.
// Delete this file when NetworkDefinitionExtensions.cs comes into the build.
public static class NetworkReaderWriterExtensions
{
    public static void SerializeDefinition(this NetworkWriter writer, Definition definition)
    {
        RuntimeAssetCache<NetworkDefinitions>.Instance.Definitions.Serialize(writer, definition);
    }

    public static Definition DeserializeDefinition(this NetworkReader reader)
    {
        return RuntimeAssetCache<NetworkDefinitions>.Instance.Definitions.Deserialize(reader);
    }
}
