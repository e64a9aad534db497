using Rock.Unity;
using UnityEngine;

/// <summary>
/// Cast preserving shadows when enabled
/// </summary>
public class CastShadowsTrigger : MonoBehaviour
{
    /// <summary>
    /// Disable mode, default is cast without shadow (generally undesired so usually set to Off / On)
    /// </summary>
    [SerializeField]
    private UnityEngine.Rendering.ShadowCastingMode m_disabledMode;
    /// <summary>
    /// Enabed mode, default is cast with shadows
    /// </summary>
    [SerializeField]
    private UnityEngine.Rendering.ShadowCastingMode m_enabledMode = UnityEngine.Rendering.ShadowCastingMode.On;
    /// <summary>
    /// All renderers which should have their shadow state applied, required
    /// </summary>
    [NotNull]
    [SerializeField]
    private Renderer[] m_renderers = EmptyArray<Renderer>.Value;
    /// <summary>
    /// Changes shadow state to enabled
    /// </summary>
    private void OnEnable()
    {
        // Every entry must be assigned, since the loop does not skip missing renderers.
        foreach (Renderer renderer in m_renderers)
        {
            renderer.shadowCastingMode = m_enabledMode;
        }
    }
    /// <summary>
    /// Changes shadow state to disabled state (guaranteed)
    /// </summary>
    private void OnDisable()
    {
        foreach (Renderer renderer in m_renderers)
        {
            // This also runs when the object is deactivated or destroyed, so the renderers are
            // left in the disabled mode.
            renderer.shadowCastingMode = m_disabledMode;
        }
    }
}
