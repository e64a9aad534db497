/// <summary>
/// A shared empty array of T.
/// </summary>
public static class EmptyArray<T>
{
    public static readonly T[] Value = new T[0];
}
