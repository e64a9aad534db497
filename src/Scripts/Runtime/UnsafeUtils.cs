/*
 * Declares an 8-byte explicit-layout struct and a class that wraps it, with BaseOffset holding
 * that field's byte offset inside the class as reported by UnsafeUtility.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Unity.Collections.LowLevel.Unsafe;

public static unsafe class UnsafeUtils {
    [StructLayout(LayoutKind.Explicit)]
    struct CastStruct {
        [FieldOffset(0)]
        public fixed byte Bytes[8];
    }
    [StructLayout(LayoutKind.Explicit)]
    class CastClass {
        public static readonly int BaseOffset = UnsafeUtility.GetFieldOffset(typeof(CastClass).GetField(nameof(Struct)));

        [FieldOffset(0)]
        public CastStruct Struct;
    }
}
