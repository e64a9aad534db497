using UnityEngine;
using Rock;
using Rock.Unity;

/// <summary>
/// This script sets object rotation based on the value of numeric game property it is bound to
/// </summary>
[ReadOnlyUiProperty]
[SelectionBase]
public class WorldNumericRotation : NumericUiProperty
{
    #region Configuration

    /// <summary>
    /// Target which is rotated in relation with value of the numeric game event
    /// </summary>
    public Transform Target;

    /// <summary>
    /// A local axis of an object
    /// 0: X, 1: Y, 2: Z
    /// </summary>
    [Tooltip("Rotation axis, 0: X, 1: Y, 2: Z")]
    public int Axis = 2;

    /// <summary>
    /// Rotation when game property equals zero
    /// </summary>
    public float ZeroPoint = 0;

    /// <summary>
    /// Rotation when game property equals one
    /// </summary>
    public float OnePoint = 1f;

    #endregion

    #region NumericUiProperty Implementation

    [Slider(-1f, 1f)]
    public float Preview
    {
        get => Value.AsFloat;
        set => Bind(value);
    }

    protected override void UpdateDisplay()
    {
        var r = Target.localEulerAngles;
        r[Axis] = Mathf.LerpUnclamped(ZeroPoint, OnePoint, this.Value.AsFloat);
        Target.localEulerAngles = r;
    }

    #endregion
}
