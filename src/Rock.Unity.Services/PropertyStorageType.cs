/// <summary>
/// Six storage kinds: null, bool, int, float, string and object.
/// </summary>
public enum PropertyStorageType
{
    Null,
    Bool,
    Int,
    Float,
    String,
    Object,
}
