/*
 * A serializable reference to a control scheme, stored as an action asset plus a scheme name and
 * resolved by name on every call rather than cached. The accessors and the validation property all
 * look the scheme up through TryGetSchemeIndex. A renamed or removed scheme therefore makes all of
 * them report it as not found.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

[Serializable]
public struct InputSchemeReference
{
    // reflected
    public const string AssetFieldName = "m_asset";
    public const string SchemeNameFieldName = "m_schemeName";
    
    [SerializeField] InputActionAsset m_asset;
    [SerializeField] string m_schemeName;

    /// <summary>
    /// True when either part is unset; ValidateScheme does not treat such a reference as an error.
    /// </summary>
    public bool IsNull => m_asset == null || string.IsNullOrEmpty(m_schemeName);

    public InputActionAsset Asset => m_asset;
    public string SchemeName => m_schemeName;

    public string BindingGroup => TryGetBindingGroup(out var group) ? group : null;

    public InputSchemeReference(InputActionAsset asset, string schemeName)
    {
        m_asset = asset;
        m_schemeName = schemeName;
    }

    [ValidateAttribute]
    ValidationErrors ValidateScheme
    {
        get
        {
            // Only a fully set reference whose name is absent from the asset counts as an error.
            if (!IsNull && !TryGetSchemeIndex(out _))
            {
                return $"Scheme '{m_schemeName}' not found in {m_asset.name} asset";
            }

            return ValidationErrors.None;
        }
    }

    /// <summary>
    /// Get scheme bindingGroup (if found)
    /// </summary>
    public bool TryGetBindingGroup(out string group)
    {
        if (TryGetSchemeIndex(out var schemeIndex))
        {
            group = m_asset.controlSchemes[schemeIndex].bindingGroup;
            return true;
        }

        group = null;
        return false;
    }

    /// <summary>
    /// Get control scheme (if found)
    /// </summary>
    public bool TryGetScheme(out InputControlScheme scheme)
    {
        if (TryGetSchemeIndex(out var schemeIndex))
        {
            scheme = m_asset.controlSchemes[schemeIndex];
            return true;
        }

        scheme = default;
        return false;
    }

    /// <summary>
    /// Find control scheme index from action asset
    /// </summary>
    public bool TryGetSchemeIndex(out int schemeIndex)
    {
        if (m_asset != null && !string.IsNullOrEmpty(m_schemeName))
        {
            schemeIndex = m_asset.FindControlSchemeIndex(m_schemeName);
            // FindControlSchemeIndex returns -1 when no scheme matches, which makes this false.
            return schemeIndex >= 0;
        }

        // Index 0 carries no meaning here, so callers must check the return value before using it.
        schemeIndex = 0;
        return false;
    }
}
