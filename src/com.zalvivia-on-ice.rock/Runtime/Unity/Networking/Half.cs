/// <summary>IEEE 754 half-precision float kept as its 16 raw bits (for network messages).</summary>
public struct Half
{
    public ushort RawValue;

    public Half(float value)
    {
        RawValue = System.BitConverter.HalfToUInt16Bits((System.Half)value);
    }

    public Half(ushort rawValue)
    {
        RawValue = rawValue;
    }

    public static explicit operator float(Half half)
    {
        return (float)System.BitConverter.UInt16BitsToHalf(half.RawValue);
    }
}
