using UnityEngine;
using Rock;
using Rock.Collections;
using Rock.Unity;

/// <summary>
/// This script sets bound objects to active state based on the value of game property it is assigned to
/// </summary>
public class WorldNumericThreshold : NumericUiProperty
{
    #region Configuration

    /// <summary>
    /// Objects which are visible only in enabled state.
    /// </summary>
    [NotNull]
    [Tooltip("Objects which are visible only in enabled state.")]
    public GameObject[] EnableObjects;

    /// <summary>
    /// Objects which are visible only in disabled state.
    /// </summary>
    [NotNull]
    [Tooltip("Objects which are visible only in disabled state.")]
    public GameObject[] DisableObjects;

    /// <summary>
    /// How is the number compared to threshold
    /// </summary>
    [Tooltip("How is the number compared to threshold")]
    public ComparisonType Comparison = ComparisonType.Greater;

    /// <summary>
    /// The value to which is the number compared
    /// </summary>
    [Tooltip("The value to which is the number compared")]
    public float Threshold = 0;

    #endregion

    #region UiProperty Implementation properties

    public bool Value
    {
        get
        {
            switch (Comparison)
            {
                case ComparisonType.Equal: return base.Value.AsFloat == Threshold;
                case ComparisonType.NotEqual: return base.Value.AsFloat != Threshold;
                case ComparisonType.Greater: return base.Value.AsFloat > Threshold;
                case ComparisonType.Less: return base.Value.AsFloat < Threshold;
                case ComparisonType.GreaterOrEqual: return base.Value.AsFloat >= Threshold;
                case ComparisonType.LessOrEqual: return base.Value.AsFloat <= Threshold;
                default: return false;
            }
        }
    }

    #endregion

    #region UiProperty Implementation

    protected override void Start()
    { }

    protected override void UpdateDisplay()
    {
        foreach (var obj in EnableObjects ?? EmptyArray<GameObject>.Value)
            obj.SetActive(Value);

        foreach (var obj in DisableObjects ?? EmptyArray<GameObject>.Value)
            obj.SetActive(!Value);
    }

    #endregion
}
