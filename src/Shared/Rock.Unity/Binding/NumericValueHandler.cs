/*
 * Holds a fixed table of typed handlers, one per primitive numeric type plus bool and char. The
 * table is built when the class is first used and is exposed read-only through Handlers for lookup
 * by Type.
 */
using System;
using System.Collections.Generic;

/// <summary>Converts between a primitive type and <see cref="NumericValue" />; <see cref="Handlers" /> has one per primitive type.</summary>
public abstract class NumericValueHandler
{
    /// <summary>
    /// Every entry converts to NumericValue implicitly through v =&gt; v. sbyte, byte, short and
    /// ushort have no reader of their own and narrow AsInt64 with a cast, while the other types
    /// read their matching accessor.
    /// </summary>
    private static readonly Dictionary<Type, NumericValueHandler> s_handlers = new Dictionary<Type, NumericValueHandler>
    {
        { typeof(bool), new NumericValueHandler<bool>(v => v, n => n.AsBool) },
        { typeof(char), new NumericValueHandler<char>(v => v, n => n.AsChar) },
        { typeof(sbyte), new NumericValueHandler<sbyte>(v => v, n => (sbyte) n.AsInt64) },
        { typeof(byte), new NumericValueHandler<byte>(v => v, n => (byte) n.AsInt64) },
        { typeof(short), new NumericValueHandler<short>(v => v, n => (short) n.AsInt64) },
        { typeof(ushort), new NumericValueHandler<ushort>(v => v, n => (ushort) n.AsInt64) },
        { typeof(int), new NumericValueHandler<int>(v => v, n => n.AsInt) },
        { typeof(uint), new NumericValueHandler<uint>(v => v, n => n.AsUInt) },
        { typeof(long), new NumericValueHandler<long>(v => v, n => n.AsInt64) },
        { typeof(ulong), new NumericValueHandler<ulong>(v => v, n => n.AsUInt64) },
        { typeof(float), new NumericValueHandler<float>(v => v, n => n.AsFloat) },
        { typeof(double), new NumericValueHandler<double>(v => v, n => n.AsDouble) },
    };

    /// <summary>The handler of each primitive type.</summary>
    public static IReadOnlyDictionary<Type, NumericValueHandler> Handlers => s_handlers;
}
