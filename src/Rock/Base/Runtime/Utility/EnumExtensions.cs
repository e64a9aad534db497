/*
 * Reinterprets unmanaged enum values as raw bits through pointer casts, giving generic conversion
 * to and from ulong plus flag set, clear and test operations without boxing. The flag methods
 * branch on sizeof(TEnum) to pick an integer of the same width, combine the bits there and cast
 * the result back. Widths other than 1, 2, 4 or 8 bytes fall through: the value comes back
 * unchanged, or HasFlags returns false.
 */
using System.Runtime.CompilerServices;

public static class EnumExtensions
{
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe ulong ToUInt64<TEnum>(this TEnum value) where TEnum : unmanaged, System.Enum
    {
        // Starting from zero matters because only the first sizeof(TEnum) bytes are overwritten,
        // so the rest stay zero; on little-endian hardware a byte-backed value of 5 reads back as
        // 5, and a signed byte of -1 as 255.
        ulong result = 0;
        *(TEnum*)&result = value;
        return result;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TEnum ToEnum<TEnum>(ulong uValue) where TEnum : unmanaged, System.Enum
    {
        // Reads only the first sizeof(TEnum) bytes of uValue, so on little-endian hardware higher
        // bits are dropped, e.g. 0x1FF becomes 0xFF for a byte-sized enum.
        return *(TEnum*)&uValue;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TEnum SetFlags<TEnum>(this TEnum value, TEnum flags, bool set) where TEnum : unmanaged, System.Enum
    {
        // With set false the flag bits are cleared instead: byte value 0b0110 and flags 0b0011
        // give 0b0100.
        if (sizeof(TEnum) == 8)
        {
            ulong result = set ? (*(ulong*)&value | *(ulong*)&flags) : (*(ulong*)&value & ~*(ulong*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 4)
        {
            uint result = set ? (*(uint*)&value | *(uint*)&flags) : (*(uint*)&value & ~*(uint*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 2)
        {
            // For 1- and 2-byte enums the result is an int, and only its low bytes are read back,
            // so the high bits that ~ sets after promotion to int are ignored.
            int result = set ? (*(ushort*)&value | *(ushort*)&flags) : (*(ushort*)&value & ~*(ushort*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 1)
        {
            int result = set ? (*(byte*)&value | *(byte*)&flags) : (*(byte*)&value & ~*(byte*)&flags);
            return *(TEnum*)&result;
        }
        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TEnum ClearFlags<TEnum>(this TEnum value, TEnum flags) where TEnum : unmanaged, System.Enum
    {
        if (sizeof(TEnum) == 8)
        {
            ulong result = (*(ulong*)&value & ~*(ulong*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 4)
        {
            uint result = (*(uint*)&value & ~*(uint*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 2)
        {
            int result = (*(ushort*)&value & ~*(ushort*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 1)
        {
            int result = (*(byte*)&value & ~*(byte*)&flags);
            return *(TEnum*)&result;
        }
        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe TEnum SetFlags<TEnum>(this TEnum value, TEnum flags) where TEnum : unmanaged, System.Enum
    {
        if (sizeof(TEnum) == 8)
        {
            ulong result = (*(ulong*)&value | *(ulong*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 4)
        {
            uint result = (*(uint*)&value | *(uint*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 2)
        {
            int result = (*(ushort*)&value | *(ushort*)&flags);
            return *(TEnum*)&result;
        }
        if (sizeof(TEnum) == 1)
        {
            int result = (*(byte*)&value | *(byte*)&flags);
            return *(TEnum*)&result;
        }
        return value;
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static unsafe bool HasFlags<TEnum>(this TEnum value, TEnum flags) where TEnum : unmanaged, System.Enum
    {
        // True only when every bit of flags is also set in value, so an all-zero flags argument
        // always returns true; value 0b0110 with flags 0b0011 gives false.
        if (sizeof(TEnum) == 8)
        {
            return (*(long*)&value & *(long*)&flags) == *(long*)&flags;
        }
        if (sizeof(TEnum) == 4)
        {
            return (*(uint*)&value & *(uint*)&flags) == *(uint*)&flags;
        }
        if (sizeof(TEnum) == 2)
        {
            return (*(ushort*)&value & *(ushort*)&flags) == *(ushort*)&flags;
        }
        if (sizeof(TEnum) == 1)
        {
            return (*(byte*)&value & *(byte*)&flags) == *(byte*)&flags;
        }
        return false;
    }
}
