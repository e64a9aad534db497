using System;
using UnityEngine;

/// <summary>
/// Packs a unit quaternion into a single 32-bit unsigned value.
/// Because a normalized quaternion always has length 1, only three of its four components need to be stored.
/// The component of largest magnitude is left out and its index is stored in the lowest 2 bits. The quaternion is
/// negated if needed so that the left-out component is positive, which lets it be recomputed as
/// | m |  =  sqrt( 1-(a^2 + b^2 + c^2) )
/// The three remaining components all lie within [-1/sqrt(2), 1/sqrt(2)] and are each quantized to 10 bits,
/// stored in order after the index.
/// </summary>
public static class QuaternionPack
{
	#region constants
	const float MIN_QF_LENGTH = -0.70710653f, MAX_QF_LENGTH = 0.70710653f;
	const int QF_BITS = 10;
	const int QF_VALUE = 1023;
	const float QF_SCALE = QF_VALUE;
	const float QF_SCALE_INV = 1 / (float)(QF_VALUE);
   #endregion

	public static uint Pack(this Quaternion value)
	{
		value.Normalize();

		var largest_index = GetLargestIndex(value);

		// q and -q encode the same rotation, so flipping all signs keeps the rotation and makes
		// the left-out component positive for the sqrt on unpack.
		if (value[largest_index] < 0)
		{
			value.x = -value.x;
			value.y = -value.y;
			value.z = -value.z;
			value.w = -value.w;
		}

		// Index takes bits 0-1; three 10-bit fields fill bits 2-31 exactly.
		uint packed_quaternion = (uint)largest_index;
		int n = 2;

		for (int i = 0; i < 4; i++)
		{
			if (i != largest_index)
			{
				// Maps [MIN, MAX] onto 0..1023 with round-to-nearest; 0.0 gives floor(511.5 + 0.5)
				// = 512.
				uint uintF = (uint)Math.Floor((value[i] - MIN_QF_LENGTH) / (MAX_QF_LENGTH - MIN_QF_LENGTH) * QF_SCALE + 0.5f);
				packed_quaternion |= uintF << n;
				n += QF_BITS;
			}
		}

		return packed_quaternion;
	}

	public static Quaternion Unpack(uint packedQuaternion)
	{
		Quaternion result = Quaternion.identity;
		int largest_index = (int)(packedQuaternion & 3);
		packedQuaternion >>= 2;

		float sum = 0;
		for (int i = 0; i < 4; i++)
		{
			if (i != largest_index)
			{
				uint uintF = packedQuaternion & QF_VALUE;
				packedQuaternion >>= QF_BITS;
				// Inverse of the packing map; code 512 decodes to about 0.00069, not 0.
				float v = uintF * QF_SCALE_INV * (MAX_QF_LENGTH - MIN_QF_LENGTH) + MIN_QF_LENGTH;
				result[i] = v;
				sum += v * v;
			}
		}
		result[largest_index] = (float)Math.Sqrt(1 - sum);
		// Renormalizes to absorb quantization error in the recomputed component.
		result.Normalize();
		return result;
	}

	#region helpers
	static int GetLargestIndex(Quaternion q)
	{
		q.x = Mathf.Abs(q.x);
		q.y = Mathf.Abs(q.y);
		q.z = Mathf.Abs(q.z);
		q.w = Mathf.Abs(q.w);

		int index1;
		float val1;
		if (q.y > q.x)
		{
			index1 = 1;
			val1 = q.y;
		}
		else
		{
			index1 = 0;
			val1 = q.x;
		}

		int index2;
		float val2;
		if (q.w > q.z)
		{
			index2 = 3;
			val2 = q.w;
		}
		else
		{
			index2 = 2;
			val2 = q.z;
		}

		// On ties the lower index wins.
		return val2 > val1 ? index2 : index1;
	}
	#endregion
}
