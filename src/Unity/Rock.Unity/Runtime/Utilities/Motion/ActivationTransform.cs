using NotNullAttribute = JetBrains.Annotations.NotNullAttribute;
using Rock;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class ActivationTransform : MonoBehaviour
{
    [NotNull] [SerializeField] [Tooltip("Object to move")]
    private Transform m_object;

    [NotNull] [SerializeField] [Tooltip("Where to move the object")]
    private Transform m_target;

    private QTransform m_originalLocalTransform;

    void OnEnable()
    {
        m_originalLocalTransform = QTransform.Local(m_object);
        m_object.SetPositionAndRotation(m_target.position, m_target.rotation);
    }

    private void OnDisable()
    {
        m_object.localPosition = m_originalLocalTransform.Position;
        m_object.localRotation = m_originalLocalTransform.Orientation;
    }
}
