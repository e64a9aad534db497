namespace Rock
{
    public partial struct GUID
    {
        /// <summary>32 lowercase hex digits, the text that <see cref="Parse"/> reads back: nibble i of ValueK is digit i of block K.</summary>
        public override string ToString()
        {
            var chars = new char[32];
            WriteUInt(chars, 0, Value0);
            WriteUInt(chars, 1, Value1);
            WriteUInt(chars, 2, Value2);
            WriteUInt(chars, 3, Value3);
            return new string(chars);
        }

        private static void WriteUInt(char[] chars, int index, uint value)
        {
            for (int i = 0; i < 8; i++)
            {
                chars[index * 8 + i] = "0123456789abcdef"[(int)((value >> (i * 4)) & 0xF)];
            }
        }
    }
}
