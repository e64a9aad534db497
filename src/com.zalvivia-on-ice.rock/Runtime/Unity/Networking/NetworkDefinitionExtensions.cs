/*
 * Extension methods on UNet's NetworkWriter and NetworkReader that encode game references and
 * compact numeric values. Definitions and property items go through the NetworkDefinitions
 * registry from RuntimeAssetCache. Dynamic definitions pick between a registry id and a loader
 * guid. Prefabs travel as GUIDs resolved through RuntimeAssetDatabase. The stream carries no field
 * tags, so each Read method must consume exactly what its Write counterpart produced, in the same
 * order and with the same flags.
 */
using Rock;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Networking;

public static class NetworkReaderWriterExtensions
{
    public static void SerializeDefinition(this NetworkWriter writer, Definition definition)
    {
        RuntimeAssetCache<NetworkDefinitions>.Instance.Definitions.Serialize(writer, definition);
    }

    public static Definition DeserializeDefinition(this NetworkReader reader)
    {
        return RuntimeAssetCache<NetworkDefinitions>.Instance.Definitions.Deserialize(reader);
    }

    /// <summary>
    /// The leading nullable packed uint acts as a tag: a value means a registry id follows no
    /// further data, and null means two UInt16 loader ids and a UInt64 asset id follow. The dynamic
    /// guid is checked first, so a definition known to both sources is sent by guid.
    /// </summary>
    public static void SerializeDynamicDefinition(this NetworkWriter writer, Definition definition)
    {
        if (definition == null)
        {
            writer.WriteNullablePackedUInt(0);
        }
        else if (DynamicAssetDatabase.TryGetAssetGuid(definition.AssetId, out var guid))
        {
            writer.WriteNullablePackedUInt(null);
            writer.WriteUInt16(guid.LoaderId);
            writer.WriteUInt16(guid.LoaderSubId);
            writer.WriteUInt64(guid.AssetId);
        }
        else if (RuntimeAssetCache<NetworkDefinitions>.Instance.Definitions.TryGet(definition, out var networkId))
        {
            writer.WriteNullablePackedUInt(networkId.Value);
        }
        else
        {
            // Zero is still written so the reader finds the one value it expects and the fields
            // after it stay in step.
            writer.WriteNullablePackedUInt(0);
            Debug.LogError($"Cannot serialize definition {definition.name}, does not have dynamic definition id and it's not in NetworkDefinitions");
        }
    }

    public static Definition DeserializeDynamicDefinition(this NetworkReader reader)
    {
        // The property pattern matches only a non-null value, which means the writer sent a
        // registry id rather than a guid.
        if (reader.ReadNullablePackedUInt() is { } id)
        {
            return RuntimeAssetCache<NetworkDefinitions>.Instance.Definitions.Deserialize(new NetworkAssetId(id));
        }
        else
        {
            DynamicAssetDatabase.AssetGuid guid;
            // Prefix is not in the stream; the reader sets this fixed value itself before
            // converting to a guid.
            guid.Prefix = 0xCCCCFFFFu;
            guid.LoaderId = reader.ReadUInt16();
            guid.LoaderSubId = reader.ReadUInt16();
            guid.AssetId = reader.ReadUInt64();

            return DynamicAssetDatabase.LoadDynamicDefinition(guid.ToGuid());
        }
    }

    /// <summary>
    /// The value is written only when the property is non-null, and the reader applies the same
    /// test to the property it decodes, so both sides agree on whether value bytes follow.
    /// </summary>
    public static void SerializePropertyItem(this NetworkWriter writer, PropertyItem item)
    {
        RuntimeAssetCache<NetworkDefinitions>.Instance.Properties.Serialize(writer, item.Property);

        if (item.Property != null)
        {
            item.Property.Type.Handler.Serialize(writer, in item.Value);
        }
    }

    public static PropertyItem DeserializePropertyItem(this NetworkReader reader)
    {
        PropertyItem item = default;
        item.Property = RuntimeAssetCache<NetworkDefinitions>.Instance.Properties.Deserialize(reader);
        if (item.Property != null)
        {
            item.Property.Type.Handler.Deserialize(reader, out item.Value);
        }
        else
        {
            item.Value = default;
        }
        return item;
    }

    /// <summary>
    /// Null and unregistered prefabs both write GUID.Empty, so the receiver cannot tell them apart;
    /// only a prefab found in RuntimeAssetDatabase writes its own AssetId.
    /// </summary>
    public static void SerializePrefabRef(this NetworkWriter writer, ExposedPrefab prefab)
    {
        if (prefab == null)
        {
            WriteGuid(writer, GUID.Empty);
        }
        else if (RuntimeAssetDatabase.ContainsInstance(prefab))
        {
            WriteGuid(writer, prefab.AssetId);
        }
        else
        {
            WriteGuid(writer, GUID.Empty);
            Debug.LogError($"Cannot serialize ExposedPrefab {prefab.gameObject.name}, it's not in database");
        }
    }

    public static ExposedPrefab DeserializePrefabRef(this NetworkReader reader)
    {
        var guid = ReadGuid(reader);
        if (guid.IsZero)
        {
            return null;
        }
        else if (RuntimeAssetDatabase.TryGetPrefab(guid, out ExposedPrefab prefab))
        {
            return prefab;
        }
        else
        {
            Debug.LogError($"ExposedPrefab not found in database: {guid}");
            return null;
        }
    }

    /// <summary>
    /// Layout is guid, position, rotation, then optionally the full state vars. includeStateVars is
    /// not written, so both sides must pass the same value.
    /// </summary>
    public static void SerializePrefabSpawn(this NetworkWriter writer, NetworkIdentity identity, ExposedPrefab exposedPrefab, bool includeStateVars = true)
    {
        WriteGuid(writer, exposedPrefab.AssetId);
        writer.WriteVector3(identity.transform.position);
        writer.WriteQuaternion(identity.transform.rotation);

        if (includeStateVars)
        {
            identity.UNetSerializeAllVars(writer);
        }
    }

    public static NetworkIdentity DeserializePrefabSpawn(this NetworkReader reader, NetworkInstanceId netId, bool includeStateVars = true)
    {
        var guid = ReadGuid(reader);
        var pos = reader.ReadVector3();
        var rot = reader.ReadQuaternion();

        if (RuntimeAssetDatabase.TryGetPrefab(guid, out GameObject prefab))
        {
            // The instance is created at the sent pose, and its NetworkIdentity is fetched from
            // the new object.
            var obj = UnityEngine.Object.Instantiate(prefab, pos, rot);
            var identity = obj.GetComponent<NetworkIdentity>();

            if (includeStateVars)
            {
                // Paired with UNetSerializeAllVars on the writing side, under the same
                // includeStateVars flag.
                identity.ApplySpawnPayload(reader, netId);
            }

            return identity;
        }

        return null;
    }

    /// <summary>
    /// Each component is sent as 2 raw half-precision bytes, half the size of a float, with reduced
    /// precision and range.
    /// </summary>
    public static void WriteHalf(this NetworkWriter writer, float half)
    {
        writer.WriteUInt16(new Half(half).RawValue);
    }

    public static void WriteHalf2(this NetworkWriter writer, Vector2 vector)
    {
        writer.WriteUInt16(new Half(vector.x).RawValue);
        writer.WriteUInt16(new Half(vector.y).RawValue);
    }

    public static void WriteHalf3(this NetworkWriter writer, Vector3 vector)
    {
        writer.WriteUInt16(new Half(vector.x).RawValue);
        writer.WriteUInt16(new Half(vector.y).RawValue);
        writer.WriteUInt16(new Half(vector.z).RawValue);
    }

    public static void WriteHalf4(this NetworkWriter writer, Vector4 vector)
    {
        writer.WriteUInt16(new Half(vector.x).RawValue);
        writer.WriteUInt16(new Half(vector.y).RawValue);
        writer.WriteUInt16(new Half(vector.z).RawValue);
        writer.WriteUInt16(new Half(vector.w).RawValue);
    }

    public static float ReadHalf(this NetworkReader reader)
    {
        return (float)new Half(reader.ReadUInt16());
    }

    public static Vector2 ReadHalf2(this NetworkReader reader)
    {
        return new Vector2((float)new Half(reader.ReadUInt16()), (float)new Half(reader.ReadUInt16()));
    }

    public static Vector3 ReadHalf3(this NetworkReader reader)
    {
        return new Vector3((float)new Half(reader.ReadUInt16()), (float)new Half(reader.ReadUInt16()), (float)new Half(reader.ReadUInt16()));
    }

    public static Vector4 ReadHalf4(this NetworkReader reader)
    {
        return new Vector4((float)new Half(reader.ReadUInt16()), (float)new Half(reader.ReadUInt16()), (float)new Half(reader.ReadUInt16()), (float)new Half(reader.ReadUInt16()));
    }

    /// <summary>
    /// The count is clamped and returned so the caller writes exactly that many elements. Example:
    /// a 10-element array with maxLength 4 writes 4 and returns 4.
    /// </summary>
    public static int WriteLength<T>(this NetworkWriter writer, T[] array, int maxLength = int.MaxValue)
    {
        maxLength = System.Math.Min(array.Length, maxLength);
        writer.WritePackedUInt32((uint)maxLength);
        return maxLength;
    }

    /// <summary>
    /// A count larger than the bytes left is rejected, since each element needs at least one byte;
    /// 300 elements with 120 bytes left throws. With preserveContents, Array.Resize keeps existing
    /// items up to the new length. Otherwise a new array is made only when the length differs, so a
    /// right-sized array is reused with its old contents.
    /// </summary>
    public static int ReadLength<T>(this NetworkReader reader, ref T[] array, bool preserveContents = true)
    {
        uint packedLength = reader.ReadPackedUInt32();
        long remaining = (long)reader.Length - reader.Position;
        if (packedLength > remaining)
        {
            throw new System.IndexOutOfRangeException($"NetworkReader:ReadLength out of range: {packedLength} elements with {remaining} bytes left");
        }
        int length = (int)packedLength;
        if (preserveContents)
        {
            System.Array.Resize(ref array, length);
        }
        else if (array == null || array.Length != length)
        {
            array = new T[length];
        }
        return length;
    }

    /// <summary>
    /// With fullState nothing is written and Full is returned, so the reader must be given the same
    /// fullState. The returned mask tells the caller which fields to write next.
    /// </summary>
    public static BitField8 WriteBits8(this NetworkWriter writer, BitField8 bits, bool fullState)
    {
        if (fullState)
        {
            return BitField8.Full;
        }
        else
        {
            writer.WriteByte(bits.Bits);
            return bits;
        }
    }

    public static BitField8 ReadBits8(this NetworkReader reader, bool fullState)
    {
        if (fullState)
        {
            return BitField8.Full;
        }
        else
        {
            return new BitField8(reader.ReadByte());
        }
    }

    public static BitField16 WriteBits16(this NetworkWriter writer, BitField16 bits, bool fullState)
    {
        if (fullState)
        {
            return BitField16.Full;
        }
        else
        {
            writer.WriteUInt16(bits.Bits);
            return bits;
        }
    }

    public static BitField16 ReadBits16(this NetworkReader reader, bool fullState)
    {
        if (fullState)
        {
            return BitField16.Full;
        }
        else
        {
            return new BitField16(reader.ReadUInt16());
        }
    }

    public static BitField32 WriteBits32(this NetworkWriter writer, BitField32 bits, bool fullState)
    {
        if (fullState)
        {
            return BitField32.Full;
        }
        else
        {
            writer.WriteUInt32(bits.Bits);
            return bits;
        }
    }

    public static BitField32 ReadBits32(this NetworkReader reader, bool fullState)
    {
        if (fullState)
        {
            return BitField32.Full;
        }
        else
        {
            return new BitField32(reader.ReadUInt32());
        }
    }

    /// <summary>
    /// Callers keep value within 0..1. Example: 0.5 gives 127.5, which rounds to 128 and reads back
    /// as 128/255, about 0.502.
    /// </summary>
    public static void WriteUNorm8(this NetworkWriter writer, float value)
    {
        writer.WriteByte((byte)Mathf.RoundToInt(value * 255));
    }

    public static float ReadUNorm8(this NetworkReader reader)
    {
        return reader.ReadByte() / 255f;
    }

    /// <summary>
    /// Wrapping the angle in revolutions keeps it within a single turn. Example: 450 degrees
    /// becomes 1.25, then 0.25, then 16384, which reads back as about 90 degrees.
    /// </summary>
    public static void WriteAngle16(this NetworkWriter writer, float angle)
    {
        // Fix whole revolutions
        WriteUNorm16(writer, MathUtil.Wrap(angle / 360, 1));
    }

    public static float ReadAngle16(this NetworkReader reader) => ReadUNorm16(reader) * 360;

    public static void WriteUNorm16(this NetworkWriter writer, float value) => writer.WriteUInt16((ushort)Mathf.RoundToInt(value * ushort.MaxValue));
    public static float ReadUNorm16(this NetworkReader reader) => reader.ReadUInt16() / (float)ushort.MaxValue;

    /// <summary>
    /// Maps -1..1 onto 0..1. Zero becomes 0.5, stored as 128, which reads back as about 0.0039, so
    /// zero is not exact at 8 bits.
    /// </summary>
    public static void WriteSNorm8(this NetworkWriter writer, float value) => writer.WriteUNorm8(value * 0.5f + 0.5f);
    public static float ReadSNorm8(this NetworkReader reader) => reader.ReadUNorm8() * 2 - 1;

    public static void WriteSNorm16(this NetworkWriter writer, float value) => writer.WriteUNorm16(value * 0.5f + 0.5f);
    public static float ReadSNorm16(this NetworkReader reader) => reader.ReadUNorm16() * 2 - 1;

    /// <summary>
    /// A GUID is sent as a 128-bit NetworkHash128, 16 bytes.
    /// </summary>
    public static void WriteGuid(this NetworkWriter writer, GUID guid) => writer.WriteNetworkHash128((NetworkHash128)guid);
    public static GUID ReadGuid(this NetworkReader reader) => (GUID)reader.ReadNetworkHash128();

    /// <summary>
    /// Only the first byteCount bytes are sent; the reader copies them into a fresh default buffer,
    /// so any bytes beyond byteCount come back as zero, and both sides must use the same byteCount.
    /// </summary>
    public static void WriteBitField(this NetworkWriter writer, SmallBitFieldBuffer buffer, int byteCount)
    {
        writer.WriteBytes(buffer.AsSpan(byteCount));
    }

    public static SmallBitFieldBuffer ReadBitField(this NetworkReader reader, int byteCount)
    {
        SmallBitFieldBuffer buffer = default;
        var span = reader.ReadBytes(byteCount);
        span.CopyTo(buffer.AsSpan());
        return buffer;
    }

    /// <summary>
    /// Time is sent as an offset from the sender's Time.time, and the reader adds its own
    /// Time.time, which rebases it onto the local clock. Example: 2 seconds ahead on the sender
    /// becomes 2 seconds ahead locally, with transit delay not subtracted. float.MinValue marks
    /// GameTime.MinValue.
    /// </summary>
    public static void WriteTime(this NetworkWriter writer, GameTime gameTime)
    {
        if (gameTime.Value == GameTime.MinValue.Value)
        {
            writer.WriteFloat(float.MinValue);
        }
        else
        {
            writer.WriteFloat(gameTime.Value - Time.time);
        }
    }

    public static GameTime ReadTime(this NetworkReader reader)
    {
        var seconds = reader.ReadSingle();

        if (seconds == float.MinValue)
        {
            return GameTime.MinValue;
        }
        else
        {
            return new GameTime() { Value = Time.time + seconds };
        }
    }
}
