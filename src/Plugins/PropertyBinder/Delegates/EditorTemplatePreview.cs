/*
 * Stores a template object and count; marked to run in edit mode, with no logic of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditorTemplatePreview : MonoBehaviour
{
    [SerializeField] private GameObject m_template;
    [SerializeField] private int m_count = 1;
}
