using UnityEngine;

/// <summary>
/// Wrapper that allows store typed references to an asset by interface in a tag handler.
/// </summary>
public struct LazyWrapper<T> where T : UnityEngine.Object
{
    /// <inheritdoc cref="LazyLoadReference{T}.asset"/>
    private T m_value;

    public Object Value => m_value;

    public static LazyWrapper<T> Create<TDerived>(LazyLoadReference<TDerived> reference) where TDerived : T
    {
        return new LazyWrapper<T>()
        {
            m_value = reference.asset,
        };
    }
}
