/// <summary>32 flags (e.g. which parts of a state changed); Full has every bit set.</summary>
public struct BitField32
{
    public static readonly BitField32 Full = new BitField32(uint.MaxValue);

    public uint Bits;

    public BitField32(uint bits)
    {
        Bits = bits;
    }
}
