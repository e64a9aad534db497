/// <summary>
/// Lets any IFormattableValue be wrapped in a Subformat through an extension-method call.
/// </summary>
public static class SubformatExtensions
{
    public static Subformat<T> AsSubformat<T>(this T value) where T : IFormattableValue
    {
        return new Subformat<T>(value);
    }
}
