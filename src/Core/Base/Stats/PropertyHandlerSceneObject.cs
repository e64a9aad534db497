/*
 * Holds a scene object reference and sends it over the network as its NetworkIdentity, so the
 * receiving side resolves the matching networked GameObject. Only a GameObject with a
 * NetworkIdentity survives the round trip; anything else arrives as null.
 */
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>Property handler for scene object values.</summary>
public class PropertyHandlerSceneObject : PropertyHandler<Object>
{
    public override PropertyStorageType StorageType => PropertyStorageType.Object;

    public override void Serialize(NetworkWriter writer, in PropertyStorage storage)
    {
        GameObject obj = storage.ObjectValue as GameObject;
        NetworkIdentity networkIdentity = null;
        // Two failure cases are logged, and both send a null identity: the object is not a
        // GameObject (a component, for example), or it is a GameObject without a NetworkIdentity.
        if (storage.ObjectValue != null)
        {
            if (obj == null)
            {
                Debug.LogErrorFormat("Cannot serialize object '{0}' through network, it's not GameObject", storage.ObjectValue);
            }
            else if (!obj.TryGetComponent(out networkIdentity))
            {
                Debug.LogErrorFormat("Cannot serialize object '{0}' through network, it does not have NetworkIdentity component", obj);
            }
        }
        writer.WriteNetworkIdentity(networkIdentity);
    }

    public override void Deserialize(NetworkReader reader, out PropertyStorage storage)
    {
        var id = reader.ReadNetworkIdentity();
        // Stores the identity's GameObject rather than the component, matching what Serialize
        // expects to find.
        storage = new PropertyStorage(id != null ? id.gameObject : null);
    }

    public override Object GetValue(in PropertyStorage storage)
    {
        return storage.ObjectValue; // used for both definitions and objects
    }

    public override void SetValue(Object value, out PropertyStorage storage)
    {
        storage = new PropertyStorage(value);
    }

    public override bool Equals(in PropertyStorage a, in PropertyStorage b)
    {
        // Uses UnityEngine.Object equality, so a destroyed object compares equal to null.
        return this.GetValue(a) == this.GetValue(b);
    }

    public override void Format(in PropertyStorage storage, string formatString, StringBuilder output)
    {
        var obj = GetValue(storage);
        // Null and destroyed objects both format as the text null, because Unity's != treats a
        // destroyed object as null.
        output.ConcatFormat(formatString, obj != null ? obj.name : "null");
    }
}
