namespace Rock
{
    public partial struct GUID
    {
        /// <summary>32 lowercase hex digits, the text that <see cref="Parse"/> reads back: nibble i of ValueK is digit i of block K.</summary>
        public override string ToString()
        {
            return $"{MathUtil.ReverseHalfBytes(Value0):x8}{MathUtil.ReverseHalfBytes(Value1):x8}{MathUtil.ReverseHalfBytes(Value2):x8}{MathUtil.ReverseHalfBytes(Value3):x8}";
        }
    }
}
