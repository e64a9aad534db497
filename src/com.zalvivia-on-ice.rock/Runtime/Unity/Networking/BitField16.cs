/// <summary>16 flags (e.g. which parts of a state changed); Full has every bit set.</summary>
public struct BitField16
{
    public static readonly BitField16 Full = new BitField16(ushort.MaxValue);

    public ushort Bits;

    public BitField16(ushort bits)
    {
        Bits = bits;
    }
}
