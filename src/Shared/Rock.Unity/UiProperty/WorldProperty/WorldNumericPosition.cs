using UnityEngine;
using Rock;
using Rock.Unity;

/// <summary>
/// This script sets local position of an object based on the value of 
/// float property it is bound to
/// </summary>
[ReadOnlyUiProperty]
[SelectionBase]
public class WorldNumericPosition : NumericUiProperty
{
    #region Configuration

    /// <summary>
    /// Target which is moved in relation with the value of the float game property
    /// </summary>
    public Transform Target;

    /// <summary>
    /// A local axis of an object
    /// 0: X, 1: Y, 2: Z
    /// </summary>
    [Tooltip("Rotation axis, 0: X, 1: Y, 2: Z")]
    public int Axis = 2;

    /// <summary>
    /// Position when game property equals zero
    /// </summary>
    [Tooltip("Position when value is zero")]
    public float ZeroPoint = 0f;

    /// <summary>
    /// Position game property equals one
    /// </summary>
    [Tooltip("Position when value is one")]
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
        var p = Target.localPosition;
        p[Axis] = Mathf.LerpUnclamped(ZeroPoint, OnePoint, this.Value.AsFloat);
        Target.localPosition = p;
    }

    #endregion
}
