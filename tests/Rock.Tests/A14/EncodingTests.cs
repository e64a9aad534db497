/*
 * Round-trip tests for the network encoding layer: struct serializers, asset and prefab
 * references, compact numeric and time encodings, and LZF compression. Each test writes values
 * into one NetworkWriter in a set order. It then reads them back from the writer's bytes in that
 * same order and compares them with what went in, within each encoding's precision.
 */
using System;
using System.Linq;
using System.Text;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Networking;
using Xunit;

namespace Rock.Tests
{
    /// <summary>
    /// Writes A then B and reads them in that order, so any serializer that calls these methods
    /// moves both fields.
    /// </summary>
    public struct Sample : INetworkSerializable
    {
        public int A;
        public string B;

        public void Serialize(NetworkWriter writer)
        {
            writer.WriteInt32(A);
            writer.WriteString(B);
        }

        public void Deserialize(NetworkReader reader)
        {
            A = reader.ReadInt32();
            B = reader.ReadString();
        }
    }

    public class EncodingTests
    {
        [Fact]
        public void StructSerializersRoundTripAnINetworkSerializableStruct()
        {
            var writer = new NetworkWriter();
            new StructSerializer<Sample>().Serialize(new Sample { A = 1, B = "one" }, writer);
            new SerializableStructSerializer<Sample>().Serialize(new Sample { A = 2, B = "two" }, writer);
            var reader = new NetworkReader(writer.ToArray());
            // The two serializer kinds are read in swapped order, which checks that their bytes
            // match.
            new SerializableStructSerializer<Sample>().Deserialize(out var first, reader);
            new StructSerializer<Sample>().Deserialize(out var second, reader);

            Assert.Equal((1, "one", 2, "two"), (first.A, first.B, second.A, second.B));
            // Asking for the default serializer of object throws NotSupportedException.
            Assert.Throws<NotSupportedException>(() => NetworkSerializer<object>.Default);
        }

        [Fact]
        public void AssetReferencesTravelAsIdsSortedByAssetIdOrAsGuids()
        {
            NetworkTests.StartHost();
            var shield = Definition.Create<TestItem>(new GUID(0, 0, 0, 1));
            var sword = Definition.Create<TestItem>(new GUID(0, 0, 0, 2));
            var speed = TestProperty.Create(3, "Speed", PropertyType.Float);
            RuntimeAssetDatabase.Add(new UnityEngine.Object[] { sword, shield, speed });
            // Loader 9 builds a TestItem from a GUID, and the dynamic id made for that loader is
            // resolved through it.
            DynamicAssetDatabase.Loaders[9] = guid => Definition.Create<TestItem>(guid);
            var dynamic = DynamicAssetDatabase.LoadDynamicDefinition(DynamicAssetDatabase.CreateDynamicAssetId(9, 1, 77));
            var prefab = NetworkTests.Prefab<Marker>(4).GetComponent<ExposedPrefab>();
            var stray = new GameObject("Stray").AddComponent<ExposedPrefab>();
            var spawned = UnityEngine.Object.Instantiate(prefab.gameObject, new Vector3(4, 5, 6), Quaternion.identity).GetComponent<Marker>();
            spawned.Value = 3;

            var writer = new NetworkWriter();
            writer.SerializeDefinition(sword);
            writer.SerializeDynamicDefinition(null);
            writer.SerializeDynamicDefinition(shield);
            writer.SerializeDynamicDefinition(dynamic);
            writer.SerializePropertyItem(new PropertyItem(speed, 2.5f));
            writer.SerializePrefabRef(prefab);
            // Stray is not a registered prefab. Its write logs an error, captured here, and its
            // read below yields null.
            string errors = ConsoleCapture.Errors(() => writer.SerializePrefabRef(stray));
            writer.SerializePrefabSpawn(spawned.netIdentity, prefab);
            var bytes = writer.ToArray();
            var reader = new NetworkReader(bytes);

            // The first written byte is 2, the id sword carries.
            Assert.Equal(2, bytes[0]);
            Assert.Same(sword, reader.DeserializeDefinition());
            Assert.Null(reader.DeserializeDynamicDefinition());
            Assert.Same(shield, reader.DeserializeDynamicDefinition());
            Assert.Same(dynamic, reader.DeserializeDynamicDefinition());
            Assert.Equal(new PropertyItem(speed, 2.5f), reader.DeserializePropertyItem());
            Assert.Same(prefab, reader.DeserializePrefabRef());
            Assert.Null(reader.DeserializePrefabRef());
            Assert.Contains("Cannot serialize ExposedPrefab Stray", errors);
            // The spawn carries Marker's value and the position, and the copy gets the network id
            // passed to the reader, 12.
            var copy = reader.DeserializePrefabSpawn(new NetworkInstanceId(12)).GetComponent<Marker>();
            Assert.Equal((3, new Vector3(4, 5, 6), 12u), (copy.Value, copy.transform.position, copy.netIdentity.netId.Value));
        }

        [Fact]
        public void CompactEncodingsRoundTripWithinTheirPrecision()
        {
            Host.Reset();
            Host.Frame(2f);
            var guid = GUID.Parse("0123456789abcdef0123456789abcdef");
            var bits = new SmallBitFieldBuffer();
            bits.AsSpan()[1] = 7;
            var writer = new NetworkWriter();
            // The z of 1000.2 comes back as 1000, since half floats between 512 and 1024 step by
            // 0.5.
            writer.WriteHalf3(new Vector3(1.5f, -2f, 1000.2f));
            writer.WriteUNorm8(0.5f);
            writer.WriteSNorm16(-0.25f);
            // -90 degrees reads back as 270, within two decimals.
            writer.WriteAngle16(-90f);
            writer.WriteGuid(guid);
            // WriteBits8 with true returns a full field and 255 is read back. The 16-bit write
            // with false keeps 0x1234 exactly.
            Assert.Equal(BitField8.Full.Bits, writer.WriteBits8(new BitField8(5), true).Bits);
            writer.WriteBits16(new BitField16(0x1234), false);
            // Only the first two bytes of the buffer are written, and they read back as 0 and 7.
            writer.WriteBitField(bits, 2);
            writer.WriteTime(new GameTime { Value = 5f });
            writer.WriteTime(GameTime.MinValue);
            // The length of a 300-element array is written. Reading it into a null array is
            // expected to throw IndexOutOfRangeException.
            writer.WriteLength(new int[300]);
            var reader = new NetworkReader(writer.ToArray());

            Assert.Equal(new Vector3(1.5f, -2f, 1000f), reader.ReadHalf3());
            Assert.Equal(0.5f, reader.ReadUNorm8(), 2);
            Assert.Equal(-0.25f, reader.ReadSNorm16(), 4);
            Assert.Equal(270f, reader.ReadAngle16(), 2);
            Assert.Equal(guid, reader.ReadGuid());
            Assert.Equal(255, reader.ReadBits8(true).Bits);
            Assert.Equal(0x1234, reader.ReadBits16(false).Bits);
            Assert.Equal(new byte[] { 0, 7 }, reader.ReadBitField(2).AsSpan(2).ToArray());
            Assert.Equal(5f, reader.ReadTime().Value);
            Assert.Equal(GameTime.MinValue, reader.ReadTime());
            int[] array = null;
            Assert.Throws<IndexOutOfRangeException>(() => reader.ReadLength(ref array));
        }

        [Fact]
        public void CompressionRoundTripsThroughLzf()
        {
            // 5000 bytes of one repeated 10-byte pattern must pack to under a tenth of their size,
            // while the seeded noise only has to round-trip.
            var data = Encoding.ASCII.GetBytes(string.Concat(Enumerable.Repeat("abcabcabd-", 500)));
            var noise = new byte[300];
            new System.Random(1).NextBytes(noise);

            var packed = Compression.Compress(data);
            var writer = new NetworkWriter();
            writer.WriteCompressed(noise);
            var reader = new NetworkReader(writer.ToArray());
            var result = new byte[noise.Length];

            Assert.True(packed.Length < data.Length / 10);
            Assert.Equal(data, Compression.Decompress(packed, data.Length));
            // ReadCompressed returns the count of bytes written into result, here all 300.
            Assert.Equal(noise.Length, reader.ReadCompressed(result));
            Assert.Equal(noise, result);
        }

        [Fact]
        public void LzfDecompressReturnsZeroForDataCutAfterABackReference()
        {
            var output = new byte[16];

            // In LZF a control byte below 32 starts a literal run of control + 1 bytes, so 0 then
            // 'a' is one literal. 0x20 starts a back-reference whose offset byte is missing. 0xE0
            // has length field 7, which needs an extra length byte before the offset, yet only one
            // byte follows. Both cut inputs return 0.
            Assert.Equal(0, Lzf.LZF.Decompress(new byte[] { 0, (byte)'a', 0x20 }, output));
            Assert.Equal(0, Lzf.LZF.Decompress(new byte[] { 0, (byte)'a', 0xE0, 0 }, output));
        }
    }
}
