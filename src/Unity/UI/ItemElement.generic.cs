using UnityEngine;

/// <summary>
/// A single component in a list of UI elements.
/// </summary>
public abstract class ItemElement<TData> : MonoBehaviour
{
    public abstract void SetData(in TData data);
}
