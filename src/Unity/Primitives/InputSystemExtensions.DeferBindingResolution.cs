using System;

/// <summary>
/// Retrieves functions which are not part of the public interface
/// </summary>
public static partial class InputSystemExtensions
{
    /// <summary>
    /// Resolved once when the class initializes, so each call invokes the cached delegate instead
    /// of looking the method up again.
    /// </summary>
    static readonly Func<IDisposable> m_deferBindingResolutionAcquire =
        TypeExtensions.GetStaticMethod<Func<IDisposable>>(typeof(UnityEngine.InputSystem.InputActionRebindingExtensions), "DeferBindingResolution");

    /// <summary>
    /// Invokes the non-public InputActionRebindingExtensions.DeferBindingResolution.
    /// </summary>
    public static IDisposable DeferBindingResolution() => m_deferBindingResolutionAcquire.Invoke();
}
