/*
 * Rewrites a TextMeshPro text every frame from a composite format string and the configured
 * UiProperty arguments. An inspector button also triggers Refresh.
 */
using Rock;
using Rock.Collections;
using UnityEngine;
using TMPro;
using Rock.Unity;

public class WorldFormatter : MonoBehaviour
{
    #region Configuration

    [SerializeField]
    private TextMeshPro m_mesh;

    [SerializeField]
    private string m_formatString =
        "{0}";

    [SerializeField]
    private UiProperty[] m_arguments = EmptyArray<UiProperty>.Value;

    #endregion

    public string FormatString =>
        m_formatString;

    [Button(ButtonFlags.AlwaysDelayed)]
    private void Refresh()
    {
        // The array is passed as the params object[] itself, so {1} means the second element.
        m_mesh.text = string.Format(m_formatString, m_arguments);
    }

    private void Update()
    {
        Refresh();
    }
}
