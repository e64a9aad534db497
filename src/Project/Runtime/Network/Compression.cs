/*
 * LZF compression helpers for byte arrays and network messages. Calls stage data in one static
 * scratch buffer that only grows, then copy out exactly the result size, so returned arrays never
 * share that buffer.
 */
using System;
using UnityEngine.Networking;
using Lzf;

public static class Compression
{
    private static byte[] m_tmp = EmptyArray<byte>.Value;

    public static byte[] Compress(byte[] data)
    {
        // The 256 extra bytes leave room for output larger than the input, which incompressible
        // data can produce.
        EnsureCapacity(data.Length + 256);

        int resultSize = LZF.Instance.Compress(data, data.Length, m_tmp, m_tmp.Length);
        byte[] result = new byte[resultSize];

        Array.Copy(m_tmp, 0, result, 0, resultSize);

        return result;
    }
    public static byte[] Decompress(ReadOnlySpan<byte> compressedData, int maxDecompressedSize)
    {
        EnsureCapacity(maxDecompressedSize);

        int resultSize = LZF.Decompress(compressedData, m_tmp);
        byte[] result = new byte[resultSize];

        Array.Copy(m_tmp, 0, result, 0, resultSize);

        return result;
    }

    public static void WriteCompressed(this NetworkWriter writer, byte[] data)
    {
        EnsureCapacity(data.Length + 256);

        var compressedSize = LZF.Instance.Compress(data, data.Length, m_tmp, m_tmp.Length);
        // Only the compressed part of the scratch buffer is written, together with its size, so no
        // intermediate array is allocated.
        writer.WriteBytesAndSize(new ReadOnlySpan<byte>(m_tmp, 0, compressedSize));
    }
    public static int ReadCompressed(this NetworkReader reader, Span<byte> result)
    {
        var count = reader.ReadUInt16();
        if (count > 0)
        {
            EnsureCapacity(count);

            return LZF.Decompress(reader.ReadBytes(count), result);
        }

        return 0;
    }

    private static void EnsureCapacity(int capacity)
    {
        if (m_tmp.Length < capacity)
        {
            m_tmp = new byte[capacity];
        }
    }
}
