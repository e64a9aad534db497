using System.Collections.Generic;
using System;
using UnityEngine;
using Rock.Collections;


/// <summary>
/// This script sets enables objects at runtime based on the value of game property numeric value
/// </summary>
public class WorldNumericSwitch : NumericUiProperty
{
    /// <summary>
    /// Rule based on which is the object enabled
    /// </summary>
    [Serializable]
    public struct State
    {
        /// <summary>
        /// How is the game event value compared to threshold
        /// </summary>
        public ComparisonType Comparison;

        /// <summary>
        /// Value to which is the game property value compared
        /// </summary>
        public float Threshold;

        /// <summary>
        /// Object which is enabled as a result of comparison
        /// </summary>
        public GameObject Object;
    }

    public State[] States;

    // introduced to reduce set active calls (performance optimization)
    private List<GameObject> m_enabledObjects;

    private void Awake() =>
        m_enabledObjects = new List<GameObject>(States.Length);

    /// <summary>
    /// Returns a truth value of comparison between a float and threshold.
    /// </summary>
    /// <param name="comparison">How will the value and threshold be compared.</param>
    /// <param name="threshold">Threshold to which will be value be compared.</param>
    /// <param name="value">Value which is compared squinst threshold.</param>
    public static bool GetValue(ComparisonType comparison, float threshold, float value)
    {
        switch (comparison)
        {
            case ComparisonType.Equal:
            return value == threshold;
            case ComparisonType.NotEqual:
            return value != threshold;
            case ComparisonType.Greater:
            return value > threshold;
            case ComparisonType.Less:
            return value < threshold;
            case ComparisonType.GreaterOrEqual:
            return value >= threshold;
            case ComparisonType.LessOrEqual:
            return value <= threshold;
            default:
            return false;
        }
    }

    protected override void UpdateDisplay()
    {
        var n = Value.AsFloat;

        using (m_enabledObjects.Temporary())
        {
            // we planned to have multiple objects set as active
            // but prioity parameter should be added to define which objects have more priority over the others in case of collision of more states
            // same as it is done in the PriorityState component
            foreach (var state in States)
            {
                if (state.Object != null && GetValue(state.Comparison, state.Threshold, n))
                    m_enabledObjects.Add(state.Object);
            }

            // check for managed objects whether they should be set as active
            foreach (var state in States)
            {
                if (state.Object != null)
                    state.Object.SetActive(m_enabledObjects.Contains(state.Object));
            }
        }
    }
}
