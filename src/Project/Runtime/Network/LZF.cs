using System;

namespace Lzf
{
    /// <summary>
    /// LZF compression: a control byte below 32 is followed by that many + 1 literal bytes; otherwise its top 3 bits are
    /// the match length - 2 (7: plus the next byte), its low 5 bits and the next byte the back offset - 1.
    /// </summary>
    public class LZF
    {
        private const int HashLog = 14;
        private const int MaxLiterals = 32;
        private const int MaxOffset = 8192;
        private const int MaxMatch = 7 + 255 + 2;

        public static readonly LZF Instance = new LZF();

        // Last position + 1 of each hashed 3-byte sequence (0 = none).
        private readonly int[] m_table = new int[1 << HashLog];

        /// <summary>Compresses the first inputLength bytes; returns the compressed size, 0 when output is too small.</summary>
        public int Compress(byte[] input, int inputLength, byte[] output, int outputLength)
        {
            // Compress reuses one table per instance, so a shared instance must not compress on
            // two threads at once. Clearing the table keeps references from pointing into an
            // earlier input.
            Array.Clear(m_table);
            int ip = 0;
            int op = 0;
            int literals = 0;

            while (ip < inputLength)
            {
                if (ip + 2 < inputLength)
                {
                    // The three bytes are multiplied by a constant, and the top 14 bits index the
                    // table.
                    int hash = (int)((uint)(input[ip] << 16 | input[ip + 1] << 8 | input[ip + 2]) * 2654435761u >> (32 - HashLog));
                    int reference = m_table[hash] - 1;
                    // Positions are stored plus one, so 0 means empty and reference becomes -1.
                    m_table[hash] = ip + 1;
                    // The stored offset is distance - 1, so values up to 8191 fit in 13 bits: 5
                    // bits in the control byte and 8 in the next byte.
                    int offset = ip - reference - 1;

                    // Bytes are compared because a hash hit can be a collision.
                    if (reference >= 0 && offset < MaxOffset && input[reference] == input[ip] && input[reference + 1] == input[ip + 1] && input[reference + 2] == input[ip + 2])
                    {
                        // The match is capped at 264 bytes (code 7 + 255 + 2) and at the input
                        // that remains.
                        int maxLength = Math.Min(MaxMatch, inputLength - ip);
                        int length = 3;
                        while (length < maxLength && input[reference + length] == input[ip + length])
                            length++;

                        // Pending literals precede the match in the input, so they are written
                        // first. Three bytes is the largest match encoding.
                        if (!FlushLiterals(input, ip, ref literals, output, ref op, outputLength) || op + 3 > outputLength)
                            return 0;

                        // For example, length 5 gives code 3, so the top bits are 011. Length 20
                        // gives code 18, so the top bits are 111 and the extra byte is 11.
                        int code = length - 2;
                        if (code < 7)
                        {
                            // The length is at least 3, so the control byte is at least 32 and
                            // cannot be read as a literal run.
                            output[op++] = (byte)((code << 5) + (offset >> 8));
                        }
                        else
                        {
                            output[op++] = (byte)((7 << 5) + (offset >> 8));
                            output[op++] = (byte)(code - 7);
                        }
                        output[op++] = (byte)offset;
                        ip += length;
                        continue;
                    }
                }

                ip++;
                // Runs are capped at 32, so the stored count - 1 fits in the control byte's 0..31
                // range.
                if (++literals == MaxLiterals && !FlushLiterals(input, ip, ref literals, output, ref op, outputLength))
                    return 0;
            }

            return FlushLiterals(input, ip, ref literals, output, ref op, outputLength) ? op : 0;
        }

        // Writes the literals that end at ip as one run.
        private static bool FlushLiterals(byte[] input, int ip, ref int literals, byte[] output, ref int op, int outputLength)
        {
            if (literals == 0)
                return true;

            if (op + 1 + literals > outputLength)
                return false;

            output[op++] = (byte)(literals - 1);
            Array.Copy(input, ip - literals, output, op, literals);
            op += literals;
            literals = 0;
            return true;
        }

        /// <summary>Decompresses into output; returns the decompressed size, 0 when output is too small or the data is corrupt.</summary>
        public static int Decompress(ReadOnlySpan<byte> input, Span<byte> output)
        {
            int ip = 0;
            int op = 0;

            while (ip < input.Length)
            {
                int control = input[ip++];
                if (control < MaxLiterals)
                {
                    int count = control + 1;
                    if (op + count > output.Length || ip + count > input.Length)
                        return 0;

                    input.Slice(ip, count).CopyTo(output.Slice(op));
                    ip += count;
                    op += count;
                }
                else
                {
                    int length = control >> 5;
                    // The extra length byte and the offset byte are checked to exist before they
                    // are read.
                    if (ip + (length == 7 ? 2 : 1) > input.Length)
                        return 0;
                    if (length == 7)
                        length += input[ip++];

                    // The offset is stored as distance - 1, so 1 is subtracted again here.
                    int reference = op - ((control & 31) << 8) - input[ip++] - 1;
                    length += 2;
                    // A reference before the start of the output means the data is corrupt.
                    if (op + length > output.Length || reference < 0)
                        return 0;

                    // Byte by byte: a match may overlap the bytes it produces.
                    for (int i = 0; i < length; i++)
                        output[op++] = output[reference++];
                }
            }

            // Empty input also returns 0, which is the same value that signals failure.
            return op;
        }
    }
}
