/*
 * Gives a GameObject a single serialized GUID, registering it with SceneObjectTable on Awake and
 * unregistering it on destroy, in edit mode as well. The id is passed by reference, so the table
 * can write to the stored field.
 */
using Rock;
using Rock.Unity;
namespace UnityEngine
{
    [ExecuteInEditMode, DisallowMultipleComponent]
    public class SceneObjectIdentifier : MonoBehaviour
    {
        [SerializeField, ReadOnlyField] private GUID m_id;

        public GUID Id
        {
            get => m_id;
            set => m_id = value;
        }

        void Awake() => SceneObjectTable.Register(this, ref m_id);

        void OnDestroy() => SceneObjectTable.Unregister(this, ref m_id);
    }
}
