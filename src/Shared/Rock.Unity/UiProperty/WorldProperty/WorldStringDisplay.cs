using TMPro;
using UnityEngine;

/// <summary>
/// This script sets TextMeshPro text based on the value of game property it is bound to
/// </summary>
[ReadOnlyUiProperty]
public class WorldStringDisplay : TextWriterUiProperty
{
    #region Configuration

    /// <summary>
    /// Format of the text displayed.
    /// </summary>
    [Tooltip("Format of the text displayed.")]
    public string TextFormat = "{0}";

    /// <summary>
    /// Text mesh which will display the text.
    /// </summary>
    [Tooltip("Text mesh which will display the text.")]
    public TextMeshPro Text;

    #endregion

    protected override void UpdateDisplay()
    {
        Text.SetTextFormat(TextFormat, Value);
    }
}
