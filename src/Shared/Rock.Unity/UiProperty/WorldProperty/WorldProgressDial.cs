using TMPro;
using UnityEngine;

using Rock;
using Rock.Unity;

/// <summary>
/// This script sets UI progress bar perforamnce based on the value of numeric game property it is bound to.
/// </summary>
[ReadOnlyUiProperty]
[SelectionBase]
public class WorldProgressDial : NumericUiProperty
{
    #region Inspector Fields

    /// <summary>
    /// Text which displays the progress value
    /// </summary>
    public TextMeshPro Text;

    public string TextFormat = "{0:0} %";

    public float TextValueMultiplier = 100;

    public GameObject Dial;

    public float MinAngle = 0;

    public float MaxAngle = 90;

    public Vector3 AngleMask = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Minimum progress value, this value represents empty progress bar
    /// </summary>
    [Tooltip("Minimum progress value, this value represents empty progress bar")]
    public float EmptyValue = 0;

    /// <summary>
    /// Maximum progress value, this value represents full progress bar
    /// </summary>
    [Tooltip("Maximum progress value, this value represents full progress bar")]
    public float FullValue = 1;

    [Tooltip("Explicit text used for empty value, leave empty to use TextFormat")]
    public string EmptyText = string.Empty;

    [Tooltip("Explicit text used for full value, leave empty to use TextFormat")]
    public string FullText = string.Empty;

    #endregion

    #region NumericUiProperty Implementation properties

    public float NormalizedValue =>
        Mathf.InverseLerp(EmptyValue, FullValue, Value.AsFloat);

    #endregion

    public override bool Bind(NumericValue value)
    {
        if (value.IsNaN)
            value = 0f;
        return base.Bind(value);
    }

    /// <summary>
    /// Preview of progress bar in edit mode
    /// </summary>
    [Slider(0f, 1f)]
    public float Preview
    {
        get => NormalizedValue;
        set => Bind(Mathf.Lerp(EmptyValue, FullValue, value));
    }

    protected override void UpdateDisplay()
    {
        var p = NormalizedValue;

        if (Dial != null)
        {
            var angles = Dial.transform.localEulerAngles;
            angles = Vector3.Scale(angles, Vector3.one - AngleMask) + AngleMask * Mathf.LerpAngle(MinAngle, MaxAngle, p);
            Dial.transform.localEulerAngles = angles;
        }

        if (Text != null)
        {
            if (p == 0f && !string.IsNullOrEmpty(EmptyText))
            {
                Text.SetTextValue(EmptyText);
            }
            else if (p == 1f && !string.IsNullOrEmpty(FullText))
            {
                Text.SetTextValue(FullText);
            }
            else
            {
                Text.SetTextFormat(TextFormat, p * TextValueMultiplier);
            }
        }
    }
}
