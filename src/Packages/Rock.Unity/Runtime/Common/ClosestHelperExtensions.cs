/*
 * Tracks the best candidate in a ClosestHelper passed by ref. Result is replaced only when a
 * distance is strictly below ResultMetric, so ties keep the earlier object.
 */
using UnityEngine;

public static class ClosestHelperExtensions
{
	/// <summary>
	/// Evaluates the metric and reports whether it would win, without changing the helper.
	/// </summary>
	public static bool CanInclude<T, TMetric>(this ref ClosestHelper<T> helper, T obj, TMetric metric, out float distance) where T : Component where TMetric : struct, IMetric<T>
	{
		distance = metric.Eval(obj);
		return distance < helper.ResultMetric;
	}

	public static bool Include<T, TMetric>(this ref ClosestHelper<T> helper, T obj, TMetric metric) where T : Component where TMetric : struct, IMetric<T>
	{
		return helper.Include(obj, metric.Eval(obj));
	}

	public static bool Include<T>(this ref ClosestHelper<T> helper, T obj, float distance) where T : Component
	{
		if (distance < helper.ResultMetric)
		{
			helper.ResultMetric = distance;
			helper.Result = obj;
			return true;
		}

		return false;
	}

	public interface IMetric<T>
	{
		float Eval(T obj);
	}
}
