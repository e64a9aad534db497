/*
 * Activates one list of objects and deactivates another while this component is enabled, and
 * reverses both when it is disabled. An editor validation limits entries to GameObjects,
 * Behaviours, Renderers or Colliders. Two inspector buttons apply either state without changing
 * the component's own enabled flag.
 */
using Rock.Unity;
using System;
using System.Linq;

namespace UnityEngine
{
    public class ObjectTrigger : MonoBehaviour
    {
        /// <summary>
        /// The serialized field names are exposed as strings so other code can refer to these
        /// fields by name.
        /// </summary>
        public static readonly string EnabledObjectsName = nameof(m_enabledObjects);
        public static readonly string DisabledObjectsName = nameof(m_disabledObjects);

        [NotNull, SerializeField] private Object[] m_enabledObjects = EmptyArray<Object>.Value;
        [NotNull, SerializeField] private Object[] m_disabledObjects = EmptyArray<Object>.Value;

        [Validate("Objects can be only: GameObject, Behaviour, Renderer or Collider")]
        private bool HasValidType => m_enabledObjects.Union(m_disabledObjects).All(s =>
            s.TryCast<Object, GameObject>(out _) ||
            s.TryCast<Object, Behaviour>(out _) ||
            s.TryCast<Object, Renderer>(out _) ||
            s.TryCast<Object, Collider>(out _));

        private void OnEnable()
        {
            SetState(true);
        }

        private void OnDisable()
        {
            SetState(false);
        }

        private void SetState(bool enabled)
        {
            ((ReadOnlySpan<Object>)m_enabledObjects).SetActive(enabled);
            ((ReadOnlySpan<Object>)m_disabledObjects).SetActive(!enabled);
        }

        [Button(ButtonFlags.AlwaysDelayed, null, null, 45)]
        protected void SetEnabled() => SetState(true);

        [Button(ButtonFlags.AlwaysDelayed, null, null, 51)]
        protected void SetDisabled() => SetState(false);
    }
}
