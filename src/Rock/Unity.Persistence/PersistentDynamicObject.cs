/*
 * Saves and restores objects spawned at runtime. Save records an object's serialized state, tagged
 * with its prefab's serialized id, plus its world position and rotation. Load turns that id back
 * into the prefab and spawns it at the saved pose, using the prefab's assigned factory if it has
 * one and plain instantiation otherwise. It then applies the saved state to the new object.
 */
using Newtonsoft.Json;
using System.Security.Cryptography;
using UnityEngine;
using Rock.Unity;
using UnityObject = UnityEngine.Object;

[DisallowMultipleComponent]
public class PersistentDynamicObject : MonoBehaviour, IPersistentRoot
{
    [SerializeField]
    [Tooltip("Prefab which will be spawned and loaded during load")]
    [NotNull]
    ExposedPrefab m_prefab;

    [SerializeField]
    [Tooltip("Factory component which creates the object during load")]
    PrefabFactory m_factory;

    [SerializeField]
    [Tooltip("Save objects which are inactive as well")]
    bool m_saveInactive = true;

    /// <summary>
    /// This check fails only when a PrefabFactory sits on this object but m_factory is left
    /// unassigned; an object with no factory component passes.
    /// </summary>
    [Validate("PersistentDynamicObject does not have factory assigned")]
    bool HasFactoryAssigned => !TryGetComponent<PrefabFactory>(out var _) || m_factory != null;



    public ExposedPrefab Prefab => m_prefab;

    public PrefabFactory Factory => m_factory;



    public static DataDynamicGameObject Save(PersistentDynamicObject obj)
    {
        // Unless m_saveInactive is set, an object that is not active and enabled gives null, so
        // callers must handle null results.
        if(obj.m_saveInactive || obj.isActiveAndEnabled)
        {
            DataDynamicGameObject res = null;
            obj.gameObject.Save(ref res, ExposedPrefab.Serialize(obj.m_prefab));
            res.Position = obj.transform.position;
            res.Rotation = obj.transform.rotation;
            return res;
        }
        return null;
    }

    public static GameObject Load(DataDynamicGameObject data)
    {
        ExposedPrefab prefab = ExposedPrefab.Deserialize(data.ObjectId);
        // If the prefab id does not resolve or the position fails IsValid, the record is skipped
        // and null is returned.
        if (prefab != null && data.Position.IsValid())
        {
            GameObject go;
            if (prefab.TryGetComponent<PersistentDynamicObject>(out var obj) && obj.Factory != null)
                go = obj.Factory.Instantiate(data.Position, data.SafeRotation);
            else
                go = Instantiate(prefab, data.Position, data.SafeRotation).gameObject;
            // Saved state is applied only after the object has been spawned at the stored position
            // and rotation.
            go.Load(data);
            return go;
        }
        return null;
    }
}
