/*
 * Abstract spawner returning a new GameObject at a given pose.
 */
using UnityEngine;

public abstract class PrefabFactory : MonoBehaviour
{
    public abstract GameObject Instantiate(Vector3 position, Quaternion rotation);
}
