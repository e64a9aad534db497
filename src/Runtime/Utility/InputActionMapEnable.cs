/*
 * Enables each referenced input action map once, in Awake.
 */
using Rock.Unity;
using UnityEngine;

namespace Rock
{
    public class InputActionMapEnable : MonoBehaviour
    {
        [NotNull]
        [SerializeField]
        private InputActionMapReference[] m_actionMaps = EmptyArray<InputActionMapReference>.Value;

        private void Awake()
        {
            foreach (InputActionMapReference actionMapRef in m_actionMaps)
            {
                actionMapRef.ActionMap.Enable();
            }
        }
    }
}
