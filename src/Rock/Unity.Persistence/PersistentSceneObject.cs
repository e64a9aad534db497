/*
 * Tags its GameObject with IPersistentRoot and requires a SceneObjectIdentifier component.
 */
using UnityEngine;

[RequireComponent(typeof(SceneObjectIdentifier))]
public class PersistentSceneObject : MonoBehaviour, IPersistentRoot
{

}
