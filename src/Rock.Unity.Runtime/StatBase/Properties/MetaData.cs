using System;

/// <summary>Named tag on a <see cref="PropertyType"/>, e.g. "Internal".</summary>
[Serializable]
public struct MetaData
{
    public string Name;
    public string Value;
}
