/*
 * Wraps a float game time, taken from Unity's Time.time by Now, with ordering, equality and offset
 * arithmetic.
 */
using System;
using UnityEngine;

[Serializable]
public struct GameTime : IComparable<GameTime>, IEquatable<GameTime>
{
	public float Value;
	
	/// <summary>
	/// These are implemented explicitly, so comparison and typed Equals are reached only through
	/// the interfaces, for example by sorting or generic collections.
	/// </summary>
	int IComparable<GameTime>.CompareTo(GameTime other) => Value.CompareTo(other.Value);
	bool IEquatable<GameTime>.Equals(GameTime other) => Value.Equals(other.Value);
	
	public override bool Equals(object obj) => obj is GameTime other && Value.Equals(other.Value);
	public override int GetHashCode() => Value.GetHashCode();
	
	public override string ToString() => Value.ToString();

	/// <summary>
	/// These are sentinels at the float extremes.
	/// </summary>
	public static readonly GameTime MinValue = new GameTime { Value = float.MinValue };
	public static readonly GameTime MaxValue = new GameTime { Value = float.MaxValue };
	
	public static GameTime Now => new GameTime { Value = Time.time };

	public static GameTime operator -(GameTime time, float offset) => new GameTime { Value = time.Value - offset };
	public static GameTime operator +(GameTime time, float offset) => new GameTime { Value = time.Value + offset };
	
	public static bool operator!=(GameTime time1, GameTime time2) => !(time1==time2);
	public static bool operator==(GameTime time1, GameTime time2)
	{
		// This is an exact float comparison. For NaN it returns false while Equals returns true.
		return time1.Value == time2.Value;
	}
}
