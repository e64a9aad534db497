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
    }
}
