// Stand-in for the Unity engine's UnityEngine.ImageConversion: encodes a texture's first mip as 8-bit RGBA PNG
// (zlib-deflated scanlines) or uncompressed 32-bit TGA. JPG and EXR encoders are not in the stand-in: they throw.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
    public static class ImageConversion
    {
        private static uint[] s_crcTable;

        public static byte[] EncodeToPNG(this Texture2D tex)
        {
            var pixels = tex.GetPixels32();
            var raw = new MemoryStream();
            using (var zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = tex.height - 1; y >= 0; y--)
                {
                    zlib.WriteByte(0);
                    // Every texture is written as 8-bit RGBA here, whatever its format; Unity
                    // picks the PNG layout from the texture format.
                    for (int x = 0; x < tex.width; x++)
                    {
                        var c = pixels[y * tex.width + x];
                        zlib.Write(new[] { c.r, c.g, c.b, c.a });
                    }
                }
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            WriteBigEndian(header, 0, (uint)tex.width);
            WriteBigEndian(header, 4, (uint)tex.height);
            header[8] = 8;
            header[9] = 6;
            WriteChunk(png, "IHDR", header);
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", Array.Empty<byte>());
            return png.ToArray();
        }

        public static byte[] EncodeToTGA(this Texture2D tex)
        {
            var pixels = tex.GetPixels32();
            var tga = new byte[18 + pixels.Length * 4];
            tga[2] = 2;
            tga[12] = (byte)tex.width;
            tga[13] = (byte)(tex.width >> 8);
            tga[14] = (byte)tex.height;
            tga[15] = (byte)(tex.height >> 8);
            tga[16] = 32;
            tga[17] = 8;
            for (int i = 0; i < pixels.Length; i++)
            {
                tga[18 + i * 4] = pixels[i].b;
                tga[19 + i * 4] = pixels[i].g;
                tga[20 + i * 4] = pixels[i].r;
                tga[21 + i * 4] = pixels[i].a;
            }
            return tga;
        }

        /// <summary>
        /// Unity returns JPG-encoded bytes here; this stub throws NotSupportedException instead.
        /// </summary>
        public static byte[] EncodeToJPG(this Texture2D tex) => throw new NotSupportedException("The engine stand-in has no JPG encoder.");

        /// <summary>
        /// Unity returns EXR-encoded bytes here; this stub throws NotSupportedException instead.
        /// </summary>
        public static byte[] EncodeToEXR(this Texture2D tex) => throw new NotSupportedException("The engine stand-in has no EXR encoder.");

        private static void WriteChunk(Stream stream, string type, byte[] data)
        {
            var chunk = new byte[data.Length + 12];
            WriteBigEndian(chunk, 0, (uint)data.Length);
            Encoding.ASCII.GetBytes(type).CopyTo(chunk, 4);
            data.CopyTo(chunk, 8);
            WriteBigEndian(chunk, chunk.Length - 4, Crc(chunk, 4, data.Length + 4));
            stream.Write(chunk);
        }

        private static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            for (int i = 0; i < 4; i++)
            {
                buffer[offset + i] = (byte)(value >> (24 - i * 8));
            }
        }

        private static uint Crc(byte[] data, int offset, int count)
        {
            if (s_crcTable == null)
            {
                s_crcTable = new uint[256];
                for (uint n = 0; n < 256; n++)
                {
                    uint c = n;
                    for (int k = 0; k < 8; k++)
                    {
                        c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
                    }
                    s_crcTable[n] = c;
                }
            }
            uint crc = 0xFFFFFFFFu;
            for (int i = offset; i < offset + count; i++)
            {
                crc = s_crcTable[(crc ^ data[i]) & 0xFF] ^ (crc >> 8);
            }
            return crc ^ 0xFFFFFFFFu;
        }
    }
}
