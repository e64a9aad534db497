/*
 * Chooses and caches, once per type, how a value is written to and read from the network. Create
 * tries INetworkSerializable structs first, then a fixed list of exact types, then Definition
 * subclasses. Each match becomes either a pair of write/read lambdas or a wrapper around a struct
 * serializer.
 */
using System;
using Rock;
using Rock.Unity;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Network form of a T. <see cref="Default"/> is the one for T: the writer's primitives, vectors, hashes and asset
/// references, and INetworkSerializable structs; other types throw NotSupportedException.
/// </summary>
public abstract class NetworkSerializer<T> : INetworkSerializer<T>
{
    private static NetworkSerializer<T> s_default;

    /// <summary>
    /// Built on first access. If Create throws, the field stays null and the next access tries
    /// again.
    /// </summary>
    public static NetworkSerializer<T> Default => s_default ??= Create();

    public abstract void Serialize(in T value, NetworkWriter writer);

    public abstract void Deserialize(out T value, NetworkReader reader);

    private static NetworkSerializer<T> Create()
    {
        Type type = typeof(T);
        if (type.IsValueType && typeof(INetworkSerializable).IsAssignableFrom(type))
            return (NetworkSerializer<T>)Activator.CreateInstance(typeof(Wrapper<>).MakeGenericType(type, typeof(StructSerializer<>).MakeGenericType(type)));

        if (type == typeof(bool)) return Of((w, v) => w.WriteBool(v), r => r.ReadBool());
        if (type == typeof(byte)) return Of((w, v) => w.WriteByte(v), r => r.ReadByte());
        // Signed values travel as their unsigned bits and are cast back: -1 goes out as 0xFFFF and
        // returns as -1.
        if (type == typeof(short)) return Of((w, v) => w.WriteUInt16((ushort)v), r => (short)r.ReadUInt16());
        if (type == typeof(ushort)) return Of((w, v) => w.WriteUInt16(v), r => r.ReadUInt16());
        if (type == typeof(int)) return Of((w, v) => w.WriteInt32(v), r => r.ReadInt32());
        if (type == typeof(uint)) return Of((w, v) => w.WriteUInt32(v), r => r.ReadUInt32());
        if (type == typeof(long)) return Of((w, v) => w.WriteUInt64((ulong)v), r => (long)r.ReadUInt64());
        if (type == typeof(ulong)) return Of((w, v) => w.WriteUInt64(v), r => r.ReadUInt64());
        if (type == typeof(float)) return Of((w, v) => w.WriteFloat(v), r => r.ReadSingle());
        // Sent as the raw 64-bit pattern, so the value round-trips bit for bit.
        if (type == typeof(double)) return Of((w, v) => w.WriteUInt64(BitConverter.DoubleToUInt64Bits(v)), r => BitConverter.UInt64BitsToDouble(r.ReadUInt64()));
        if (type == typeof(string)) return Of((w, v) => w.WriteString(v), r => r.ReadString());
        // C# evaluates arguments left to right, so the reads match the write order: x, then y.
        if (type == typeof(Vector2)) return Of((w, v) => { w.WriteFloat(v.x); w.WriteFloat(v.y); }, r => new Vector2(r.ReadSingle(), r.ReadSingle()));
        if (type == typeof(Vector3)) return Of((w, v) => w.WriteVector3(v), r => r.ReadVector3());
        if (type == typeof(Vector4)) return Of((w, v) => { w.WriteFloat(v.x); w.WriteFloat(v.y); w.WriteFloat(v.z); w.WriteFloat(v.w); }, r => new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle()));
        if (type == typeof(Quaternion)) return Of((w, v) => w.WriteQuaternion(v), r => r.ReadQuaternion());
        if (type == typeof(NetworkHash128)) return Of((w, v) => w.WriteNetworkHash128(v), r => r.ReadNetworkHash128());
        if (type == typeof(GUID)) return Of((w, v) => w.WriteGuid(v), r => r.ReadGuid());
        if (type == typeof(PropertyItem)) return Of((w, v) => w.SerializePropertyItem(v), r => r.DeserializePropertyItem());
        if (type == typeof(ExposedPrefab)) return Of((w, v) => w.SerializePrefabRef(v), r => r.DeserializePrefabRef());
        // Matches Definition and all its subclasses. Of<T> is given T explicitly and casts through
        // object because the compiler cannot tie T to Definition.
        if (typeof(Definition).IsAssignableFrom(type)) return Of<T>((w, v) => w.SerializeDefinition((Definition)(object)v), r => (T)(object)r.DeserializeDefinition());

        throw new NotSupportedException($"{type} cannot be sent over the network");
    }

    private static NetworkSerializer<T> Of<TValue>(Action<NetworkWriter, TValue> write, Func<NetworkReader, TValue> read)
    {
        // Delegates<TValue> derives from NetworkSerializer<TValue>. The cast through object
        // succeeds because every caller in Create passes a TValue equal to T.
        return (NetworkSerializer<T>)(object)new Delegates<TValue>(write, read);
    }

    private sealed class Delegates<TValue> : NetworkSerializer<TValue>
    {
        private readonly Action<NetworkWriter, TValue> m_write;
        private readonly Func<NetworkReader, TValue> m_read;

        public Delegates(Action<NetworkWriter, TValue> write, Func<NetworkReader, TValue> read)
        {
            m_write = write;
            m_read = read;
        }

        public override void Serialize(in TValue value, NetworkWriter writer) => m_write(writer, value);

        public override void Deserialize(out TValue value, NetworkReader reader) => value = m_read(reader);
    }

    private sealed class Wrapper<TSerializer> : NetworkSerializer<T>
        where TSerializer : struct, INetworkSerializer<T>
    {
        /// <summary>
        /// A fresh default TSerializer is made for each call, so it carries no state between calls.
        /// </summary>
        public override void Serialize(in T value, NetworkWriter writer) => new TSerializer().Serialize(value, writer);

        public override void Deserialize(out T value, NetworkReader reader) => new TSerializer().Deserialize(out value, reader);
    }
}
