using System;

using UnityEngine;

using Rock.Collections;

/// <summary>
/// Material is set based on the value of game property it is bound to
/// depending on condition set within this script  
/// </summary>
[ReadOnlyUiProperty]
public class WorldEnumMaterials : EnumUiProperty
{
    #region Configuration

    /// <summary>
    ///  Objects which will use the material
    /// </summary>
    [SerializeField]
    private Renderer[] m_renderers = EmptyArray<Renderer>.Value;

    #endregion

    #region State

    [Serializable]
    public struct Item
    {
        /// <summary>
        /// Game property value to compare for
        /// </summary>
        public string EnumValue;

        /// <summary>
        /// Material applied when game property value is equal to Value
        /// </summary>
        public Material Material;

        /// <summary>
        /// Cached value of EnumValue
        /// </summary>
        [NonSerialized]
        public long? Value;
    }

    /// <summary>
    /// Material states, use material defined for EnumValue when game property value is equal to Value
    /// </summary>
    [SerializeField]
    private Item[] m_states = EmptyArray<Item>.Value;

    private EnumCache m_cache;

    /// <summary>
    /// Materials the renderers had before any state was applied
    /// </summary>
    private Material[] m_defaultMaterials;

    #endregion

    #region UiProperty Implementation

    protected override void UpdateDisplay()
    {
        var value = this.Value;
        // Captured once, on the first update, before any state material is assigned, so these are
        // the original materials. Entries line up by index with m_renderers.
        m_defaultMaterials ??= Array.ConvertAll(m_renderers, renderer => renderer.sharedMaterial);

        // first, we want to find enum value from states cached in m_cache.EnumType     
        if (value.EnumType != null)
        {
            // Names are resolved to values only when the bound enum type changes. A name the enum
            // lacks gets null and never matches.
            if (m_cache == null || m_cache.EnumType != value.EnumType)
            {
                m_cache = EnumCache.Get(value.EnumType);
                for (int i = 0; i < m_states.Length; i++)
                {
                    int index = Array.IndexOf(m_cache.Names, m_states[i].EnumValue);
                    m_states[i].Value = index < 0 ? (long?)null : m_cache.Values[index];
                }
            }
        }

        bool found = false;

        // next, we compare actual value of game property
        if (value.EnumType != null)
        {
            // There is no break, so if several states match, the last one's material stays.
            foreach (var state in m_states)
            {
                if (state.Value == value.Value)
                {
                    // and we assign value of material found
                    found = true;
                    foreach (var renderer in m_renderers)
                        renderer.material = state.Material;
                }
            }
        }

        // Runs both when no state matches and when the property has no enum type.
        if (!found)
        {
            for (int i = 0; i < m_renderers.Length; i++)
                // we restore the a default one 
                m_renderers[i].material = m_defaultMaterials[i];
        }
    }

    #endregion
}
