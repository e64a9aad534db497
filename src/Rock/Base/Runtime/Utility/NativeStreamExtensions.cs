/*
 * Packs two or three unmanaged values into one ValueTuple, so each call writes or reads a single
 * stream item. A Read must use the same type arguments in the same order as the matching Write,
 * because the bytes are reinterpreted as that tuple type.
 */
using Unity.Collections;

public static class NativeStreamExtensions
{
    public static void Write<T1, T2>(this ref NativeStream.Writer stream, T1 arg1, T2 arg2) where T1 : unmanaged where T2 : unmanaged
    {
        stream.Write((arg1, arg2));
    }

    public static void Read<T1, T2>(this ref NativeStream.Reader stream, out T1 arg1, out T2 arg2) where T1 : unmanaged where T2 : unmanaged
    {
        var tuple = stream.Read<(T1, T2)>();
        arg1 = tuple.Item1;
        arg2 = tuple.Item2;
    }

    public static void Write<T1, T2, T3>(this ref NativeStream.Writer stream, T1 arg1, T2 arg2, T3 arg3) where T1 : unmanaged where T2 : unmanaged where T3 : unmanaged
    {
        stream.Write((arg1, arg2, arg3));
    }

    public static void Read<T1, T2, T3>(this ref NativeStream.Reader stream, out T1 arg1, out T2 arg2, out T3 arg3) where T1 : unmanaged where T2 : unmanaged where T3 : unmanaged
    {
        var tuple = stream.Read<(T1, T2, T3)>();
        arg1 = tuple.Item1;
        arg2 = tuple.Item2;
        arg3 = tuple.Item3;
    }
}
