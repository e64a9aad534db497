using Rock.Unity;
using UnityEngine;

/// <summary>
/// A component to represent an item in a collection in which the data is of unknown type.
/// This container holds a collection of components which can be used to update the UI.
/// </summary>
public class GenericItemElement : MonoBehaviour
{
    [NotNull]
    [Tooltip("Exposed components of the element")]
    public Component[] Components;

    /// <summary>
    /// Attempts to retrieve the first component of type <typeparamref name="T"/> which is non-null.
    /// </summary>
    /// <returns> True if a component with the specified type exists, otherwise false. </returns>
    public bool TryGet<T>(out T component) where T : Component
    {
        foreach (var cmp in Components)
        {
            component = cmp as T;
            if (component != null)
            {
                return true;
            }
        }

        component = null;
        return false;
    }

    /// <summary>
    /// Attempts to retrieve the component of type <typeparamref name="T"/> with the specified index.
    /// </summary>
    /// <returns> True if a component with type <typeparamref name="T"/> and its instance index was found, otherwise false. </returns>
    public bool TryGet<T>(int index, out T component) where T : Component
    {
        foreach (var cmp in Components)
        {
            component = cmp as T;
            if (component != null)
            {
                if (index-- == 0)
                {
                    return true;
                }
            }
        }

        component = null;
        return false;
    }
}
