using UnityEngine;

/// <summary>
/// Links asset objects, this is a <see cref="MonoBehaviour"/> so the effects of these can be taken advantage of, like <see cref="Object.Destroy(Object)"/>.
/// </summary>
public class AssetLink : MonoBehaviour
{
	[SerializeField]
	private Object[] m_assets = EmptyArray<Object>.Value;
}
