using System;
using System.Collections.Generic;

using UnityEngine;

using Rock.Collections;

/// <summary>
/// This script sets object references to active state based on the value of
/// game property it is bound to depending on condition set within this script
/// </summary>
[ReadOnlyUiProperty]
public class WorldEnumSwitch : EnumUiProperty
{
    #region Configuration

    /// <summary>
    /// Object which is active when value of the game property does not match any of the rules set in this script
    /// </summary>
    [SerializeField]
    [Tooltip("Object which is active value does not match any defined value.")]
    private UnityEngine.Object m_default;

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
        /// Object which is active when game property value is equal to Value
        /// </summary>
        public UnityEngine.Object EnabledObject;

        /// <summary>
        /// Cached value of EnumValue
        /// </summary>
        [NonSerialized]
        public long? Value;
    }

    /// <summary>
    /// Visual states, each object activated based on different value of game property
    /// </summary>
    [SerializeField]
    private Item[] m_states = EmptyArray<Item>.Value;

    private EnumCache m_cache;

    // internal collection of objects aciive in current or last frame
    private List<UnityEngine.Object> m_enabled =
        new List<UnityEngine.Object>();

    #endregion

    private void Awake()
    {
        m_enabled.Capacity = m_states.Length;
    }

    #region UiProperty Implementation

    protected override void UpdateDisplay()
    {
        var value = this.Value;

        // first, we want to find enum value from states cached in m_cache.EnumType     
        if (value.EnumType != null)
        {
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

        // next, we compare actual value of game property
        using (m_enabled.Temporary())
        {
            bool found = false;

            if (value.EnumType != null)
            {
                foreach (var state in m_states)
                {
                    if (state.Value == value.Value)
                    {
                        // and we remember the object to enable
                        found = true;
                        if (state.EnabledObject != null)
                            m_enabled.Add(state.EnabledObject);
                    }
                }
            }

            if (!found)
            {
                m_enabled.Add(m_default);
            }

            foreach (var state in m_states)
            {
                state.EnabledObject.SetActive(m_enabled.Contains(state.EnabledObject));
            }

            m_default.SetActive(m_enabled.Contains(m_default));
        }
    }

    #endregion
}
