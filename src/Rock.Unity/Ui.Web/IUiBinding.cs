/*
 * Exposes one read-only System.Type value, DataType, to callers.
 */
using System;

public interface IUiBinding
{
    Type DataType { get; }
}
