/*
 * Copies world position and rotation between the Transform and a DataTransform: Save writes them
 * into the data, and Load writes them back.
 */
using UnityEngine;

public class PersistentTransform : MonoBehaviour, IPersistentBehaviour<DataTransform>
{
    void IPersistentBehaviour<DataTransform>.Load(DataTransform data)
    {
        transform.position = data.Position;
        transform.rotation = data.Rotation;
    }

    void IPersistentBehaviourBase<DataTransform>.Save(DataTransform data)
    {
        data.Position = transform.position;
        data.Rotation = transform.rotation;
    }
}
