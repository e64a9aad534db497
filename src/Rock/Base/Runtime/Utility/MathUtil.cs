using System;
using System.Numerics;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Integer, float and hashing helpers.
/// </summary>
public static class MathUtil
{
    private const float ZeroTolerance = 1e-6f;

    private const ulong Lane0Basis = 0xcbf29ce484222325UL;
    private const ulong Lane0Prime = 0x00000100000001b3UL;
    private const ulong Lane1Basis = 0x6c62272e07bb0142UL;
    private const ulong Lane1Prime = 0x9e3779b97f4a7c15UL;

    /// <summary>
    /// True when |value| is below 1e-6.
    /// </summary>
    public static bool IsZero(float value)
    {
        return Math.Abs(value) < ZeroTolerance;
    }

    /// <summary>
    /// Modulo with a non-negative result for a positive modulus: Mod(-1, 4) = 3.
    /// </summary>
    public static int Mod(this int value, int modulus)
    {
        int result = value % modulus;
        return result < 0 ? result + Math.Abs(modulus) : result;
    }

    /// <summary>
    /// Wraps value into [0, max).
    /// </summary>
    public static float Wrap(float value, float max)
    {
        float result = value - (float)Math.Floor(value / max) * max;
        return result >= max ? 0f : result;
    }

    /// <summary>
    /// Reverses the order of the eight 4-bit digits of value.
    /// </summary>
    public static uint ReverseHalfBytes(uint value)
    {
        uint result = 0;
        for (int i = 0; i < 8; i++)
        {
            result = (result << 4) | (value & 0xf);
            value >>= 4;
        }
        return result;
    }

    /// <summary>
    /// The smallest power of two that is at least value (1 for value &lt;= 1).
    /// </summary>
    public static int UpperPowerOfTwo(this int value)
    {
        return value <= 1 ? 1 : (int)BitOperations.RoundUpToPowerOf2((uint)value);
    }

    /// <summary>
    /// Index of the highest set bit (floor of log2), -1 for 0.
    /// </summary>
    public static int GetLog2Floor(int value)
    {
        return value == 0 ? -1 : BitOperations.Log2((uint)value);
    }

    /// <summary>
    /// Deterministic 128-bit hash of length characters of text starting at offset.
    /// </summary>
    public static Hash128 CalculateHash(string text, int offset, int length)
    {
        return CalculateHash(MemoryMarshal.AsBytes(text.AsSpan(offset, length)));
    }

    /// <summary>
    /// Deterministic 128-bit hash of the bytes of length elements of data starting at offset.
    /// </summary>
    public static Hash128 CalculateHash<T>(T[] data, int offset, int length) where T : unmanaged
    {
        return CalculateHash(MemoryMarshal.AsBytes(new ReadOnlySpan<T>(data, offset, length)));
    }

    private static Hash128 CalculateHash(ReadOnlySpan<byte> bytes)
    {
        ulong lane0 = Lane0Basis;
        ulong lane1 = Lane1Basis;
        for (int i = 0; i < bytes.Length; i++)
        {
            lane0 = unchecked((lane0 ^ bytes[i]) * Lane0Prime);
            lane1 = unchecked((lane1 ^ bytes[i]) * Lane1Prime);
        }
        ulong length = (ulong)bytes.Length;
        return new Hash128(Mix(lane0 ^ length), Mix(lane1 ^ (length << 32)));
    }

    private static ulong Mix(ulong value)
    {
        unchecked
        {
            value ^= value >> 33;
            value *= 0xff51afd7ed558ccdUL;
            value ^= value >> 33;
            value *= 0xc4ceb9fe1a85ec53UL;
            value ^= value >> 33;
            return value;
        }
    }
}
