/*
 * Treats AxisFlags as signed directions per axis and converts them to and from integer and float
 * vectors. Rotate turns the positive and negative sets into vectors, rotates each one, and maps
 * them back through ToFlags.
 */
using UnityEngine;

public static class AxisFlagsExtensions
{
	/// <summary>
	/// True only when every bit of flagsToTest is set, so an empty flagsToTest always passes.
	/// </summary>
	public static bool HasFlag(this AxisFlags flags, AxisFlags flagsToTest)
	{
		return (flags & flagsToTest) == flagsToTest;
	}

	public static AxisFlagsEnumerator Iterate(this AxisFlags flags) => new(flags);
	public static Vector3I GetPositive(this AxisFlags flags) => new(flags.HasFlag(AxisFlags.PositiveX) ? 1 : 0, flags.HasFlag(AxisFlags.PositiveY) ? 1 : 0, flags.HasFlag(AxisFlags.PositiveZ) ? 1 : 0);
	public static Vector3I GetNegative(this AxisFlags flags) => new(flags.HasFlag(AxisFlags.NegativeX) ? 1 : 0, flags.HasFlag(AxisFlags.NegativeY) ? 1 : 0, flags.HasFlag(AxisFlags.NegativeZ) ? 1 : 0);
	/// <summary>
	/// Opposite flags cancel: PositiveX with NegativeX gives 0 on x, and PositiveX with NegativeY
	/// gives (1, -1, 0).
	/// </summary>
	public static Vector3I ToVector(this AxisFlags flags) => GetPositive(flags) - GetNegative(flags);
	public static Vector3I GetAxes(this AxisFlags flags) => new(
		(flags & (AxisFlags.NegativeX | AxisFlags.PositiveX)) != 0 ? 1 : 0,
		(flags & (AxisFlags.NegativeY | AxisFlags.PositiveY)) != 0 ? 1 : 0,
		(flags & (AxisFlags.NegativeZ | AxisFlags.PositiveZ)) != 0 ? 1 : 0);

	/// <summary>
	/// Swaps each positive flag with its negative, so a pair holding both directions stays the
	/// same.
	/// </summary>
	public static AxisFlags Invert(this AxisFlags flags) => (AxisFlags)0
		| ((flags & AxisFlags.PositiveX) != 0 ? AxisFlags.NegativeX : 0)
		|((flags & AxisFlags.NegativeX) != 0 ? AxisFlags.PositiveX : 0)
		|((flags & AxisFlags.PositiveY) != 0 ? AxisFlags.NegativeY : 0)
		|((flags & AxisFlags.NegativeY) != 0 ? AxisFlags.PositiveY : 0)
		|((flags & AxisFlags.PositiveZ) != 0 ? AxisFlags.NegativeZ : 0)
		|((flags & AxisFlags.NegativeZ) != 0 ? AxisFlags.PositiveZ : 0);

	public static AxisFlags Combine(Vector3 positiveFlags, Vector3 negativeFlags)
	{
		// Sign is ignored here: any component still nonzero after rounding sets the flag.
		positiveFlags = positiveFlags.Round(1);
		negativeFlags = negativeFlags.Round(1);
		return (AxisFlags)0
				| (positiveFlags.x != 0 ? AxisFlags.PositiveX : 0)
				| (positiveFlags.y != 0 ? AxisFlags.PositiveY : 0)
				| (positiveFlags.z != 0 ? AxisFlags.PositiveZ : 0)
				| (negativeFlags.x != 0 ? AxisFlags.NegativeX : 0)
				| (negativeFlags.y != 0 ? AxisFlags.NegativeY : 0)
				| (negativeFlags.z != 0 ? AxisFlags.NegativeZ : 0);
	}

	public static AxisFlags ToFlags(Vector3 directions)
	{
		directions = directions.Round(1);
		// Sign picks the direction and zero sets neither, so a vector that stays (1, 0, -1) gives
		// PositiveX and NegativeZ.
		return (AxisFlags)0
			| (directions.x > 0 ? AxisFlags.PositiveX : 0)
			| (directions.y > 0 ? AxisFlags.PositiveY : 0)
			| (directions.z > 0 ? AxisFlags.PositiveZ : 0)
			| (directions.x < 0 ? AxisFlags.NegativeX : 0)
			| (directions.y < 0 ? AxisFlags.NegativeY : 0)
			| (directions.z < 0 ? AxisFlags.NegativeZ : 0);
	}

	/// <summary>
	/// For example, a 90 degree turn about Y sends (1, 0, 0) to (0, 0, -1), so PositiveX becomes
	/// NegativeZ.
	/// </summary>
	public static AxisFlags Rotate(this AxisFlags flags, Quaternion rotation) => ToFlags(rotation * (Vector3)flags.GetPositive()) | ToFlags(rotation * -(Vector3)flags.GetNegative());
	public static AxisFlags RotateInverse(this AxisFlags flags, Quaternion rotation) => Rotate(flags, Quaternion.Inverse(rotation));
}
