/// <summary>8 flags (e.g. which parts of a state changed); Full has every bit set.</summary>
public struct BitField8
{
    public static readonly BitField8 Full = new BitField8(byte.MaxValue);

    public byte Bits;

    public BitField8(byte bits)
    {
        Bits = bits;
    }
}
