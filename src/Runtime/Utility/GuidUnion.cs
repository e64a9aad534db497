using System;
using System.Runtime.InteropServices;

/// <summary>
/// The parts of a System.Guid as they lie in memory: int A, short B and C, bytes D to K.
/// </summary>
[StructLayout(LayoutKind.Explicit)]
public struct GuidUnion
{
    [FieldOffset(0)] public Guid Guid;
    [FieldOffset(0)] public int A;
    [FieldOffset(4)] public short B;
    [FieldOffset(6)] public short C;
    [FieldOffset(8)] public byte D;
    [FieldOffset(9)] public byte E;
    [FieldOffset(10)] public byte F;
    [FieldOffset(11)] public byte G;
    [FieldOffset(12)] public byte H;
    [FieldOffset(13)] public byte I;
    [FieldOffset(14)] public byte J;
    [FieldOffset(15)] public byte K;

    public static explicit operator GuidUnion(Guid guid)
    {
        var union = default(GuidUnion);
        union.Guid = guid;
        return union;
    }
}
