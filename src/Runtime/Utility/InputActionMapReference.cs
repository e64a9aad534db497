using System;
using Rock.Unity;
using UnityEngine;
using UnityEngine.InputSystem;

namespace Rock
{
    /// <summary>
    /// Describes a reference to an <see cref="InputActionMap"/> in a <see cref="InputActionAsset"/>.
    /// </summary>
    [Serializable]
    public struct InputActionMapReference
    {
        /// <summary>
        /// nameof keeps these names in step with the private fields; renaming a field also changes
        /// its serialized key.
        /// </summary>
        public const string AssetFieldName = nameof(m_asset);
        public const string ActionMapIdFieldName = nameof(m_actionMapId);

        [SerializeField] private InputActionAsset m_asset;
        [ReadOnlyField]
        [SerializeField] private GUID m_actionMapId;

        /// <summary>
        /// Returns true if this reference is empty.
        /// </summary>
        public bool IsNull => m_asset == null || m_actionMapId.IsZero;

        /// <summary>
        /// The input asset.
        /// </summary>
        public InputActionAsset Asset => m_asset;

        /// <summary>
        /// The action map id.
        /// </summary>
        public GUID ActionMapId => m_actionMapId;

        /// <summary>
        /// Returns the action map.
        /// </summary>
        public InputActionMap ActionMap
        {
            get
            {
                // Null covers a missing asset, an invalid id, or an id the asset no longer
                // contains.
                if (!TryGetActionMap(out InputActionMap actionMap))
                {
                    return null;
                }

                return actionMap;
            }
        }

        [Validate]
        private ValidationErrors ValidateActionMap
        {
            get
            {
                // An empty reference is treated as valid, so only a set reference whose map is
                // gone is reported. IsNull being false guarantees m_asset is non-null for the
                // message.
                if (!IsNull && !TryGetActionMap(out InputActionMap actionMap))
                {
                    return $"ActionMap '{m_actionMapId.ToString()}' not found in {m_asset.name} asset";
                }

                return ValidationErrors.None;
            }
        }

        public InputActionMapReference(InputActionAsset asset, GUID actionMapId)
        {
            m_asset = asset;
            m_actionMapId = actionMapId;
        }

        /// <summary>
        /// Returns the action map.
        /// </summary>
        public bool TryGetActionMap(out InputActionMap actionMap)
        {
            // Unity's overloaded null check also treats a destroyed asset as missing.
            if (m_asset != null && m_actionMapId.IsValid)
            {
                actionMap = m_asset.FindActionMap(m_actionMapId);
                return actionMap != null;
            }
            else
            {
                actionMap = null;
                return false;
            }
        }
    }
}
