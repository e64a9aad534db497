using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

/// <summary>Up to 32 bytes of flags held inline; a message carries only the first n of them.</summary>
public struct SmallBitFieldBuffer
{
    public const int Capacity = 32;

    private Bytes m_bytes;

    /// <summary>The whole buffer.</summary>
    [UnscopedRef]
    public Span<byte> AsSpan()
    {
        return m_bytes;
    }

    /// <summary>The first byteCount bytes.</summary>
    [UnscopedRef]
    public Span<byte> AsSpan(int byteCount)
    {
        return AsSpan().Slice(0, byteCount);
    }

    [InlineArray(Capacity)]
    private struct Bytes
    {
        private byte m_first;
    }
}
