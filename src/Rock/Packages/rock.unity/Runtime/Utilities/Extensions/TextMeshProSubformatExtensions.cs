/*
 * Extension forms of SetTextFormattableValue: one unwraps a Subformat<T> to its Data, and the
 * other passes any IFormattableValue straight through.
 */
using TMPro;

public static class TextMeshProSubformatExtensions
{
    public static void SetTextValue<T>(this TMP_Text text, Subformat<T> argument, FormatArgs args = default) where T : IFormattableValue
    {
        TextMeshProExtensions.SetTextFormattableValue(text, argument.Data, args);
    }
    public static void SetTextValue<T>(this TMP_Text text, T argument, FormatArgs args = default) where T : IFormattableValue
    {
        TextMeshProExtensions.SetTextFormattableValue(text, argument, args);
    }
}
