/// <summary>
/// Extension methods for any object.
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// A plain type test: false for null, true for a destroyed Unity object of the type.
    /// </summary>
    public static bool TryCast<TIn, TOut>(this TIn value, out TOut result)
    {
        if (value is TOut cast)
        {
            result = cast;
            return true;
        }
        result = default(TOut);
        return false;
    }
}
