using UnityEngine;

/// <summary>Keeps the component with the smallest metric seen so far (see ClosestHelperExtensions).</summary>
public struct ClosestHelper<T> where T : Component
{
    public float ResultMetric { get; set; }
    public T Result { get; set; }

    /// <summary>Accepts only components whose metric is below maxMetric.</summary>
    public ClosestHelper(float maxMetric)
    {
        ResultMetric = maxMetric;
        Result = null;
    }
}
