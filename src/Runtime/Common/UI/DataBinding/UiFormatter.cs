/*
 * Formats the values of serialized UiProperty arguments with a localized format string and writes
 * the result to a TMP text. It does this only on frames where some argument's Version differs from
 * the one seen last. The work goes through one static StringBuilder shared by every instance.
 */
using System.Text;
using TMPro;
using UnityEngine;
using Rock.Unity;

public class UiFormatter : LocalizedBehaviour
{
    private static StringBuilder m_tmp = new StringBuilder(1024);

    [SerializeField, LocalizedStringFormat(".", "-")]
    private LocalizedString m_formatString = "{0}";
    [SerializeField]
    private UiProperty[] m_arguments = EmptyArray<UiProperty>.Value;
    [SerializeField]
    private TMP_Text m_mesh;

    private int[] m_versions = EmptyArray<int>.Value;

    private void Update()
    {
        Refresh();
    }

    [Button(ButtonFlags.AlwaysDelayed)]
    private void Refresh()
    {
        // New slots start at 0, so an argument whose Version is still 0 does not by itself start a
        // reformat.
        if (m_versions.Length < m_arguments.Length)
            System.Array.Resize(ref m_versions, m_arguments.Length);

        bool refresh = false;
        for (int i = 0; i < m_arguments.Length; i++)
        {
            if (m_arguments[i] != null && m_versions[i] != m_arguments[i].Version)
            {
                m_versions[i] = m_arguments[i].Version;
                refresh = true;
            }
        }

        if (refresh)
        {
            // Only the first eight arguments reach the format. Any argument that is not
            // IConvertible, or for which At returns null, is passed as NullConvertible.Instance.
            m_tmp.Clear().ConcatFormat(m_formatString, GetArgument(0), GetArgument(1), GetArgument(2), GetArgument(3), GetArgument(4), GetArgument(5), GetArgument(6), GetArgument(7));
            m_mesh.SetText(m_tmp);
        }
    }

    private System.IConvertible GetArgument(int index)
    {
        return (m_arguments.At(index, null) as System.IConvertible) ?? NullConvertible.Instance;
    }

    protected override void Localize(LocalizationProcessor handler)
    {
        handler.Process(ref m_formatString);
    }
}
