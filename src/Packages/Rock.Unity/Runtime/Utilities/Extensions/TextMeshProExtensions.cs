/*
 * Formats values into one static StringBuilder, clears it at the start of each call, and hands it
 * to TMP_Text.SetText(StringBuilder), so text is set without building a string. Because the
 * builder is shared, these methods must not nest: a formatter or an IFormattableValue.Write that
 * called back into them would clear the text being written.
 */
using System.Text;
using TMPro;


public static class TextMeshProExtensions
{
    // State

    private static StringBuilder m_builder = new StringBuilder(2048);


    // Methods


    public static void SetTextFormat<TArg>(this TMP_Text text, string formatString, TArg argument, SimpleNumberFormat? numberFormat = null) where TArg : System.IConvertible
    {
        // numberFormat is passed to ConcatFormat as given, null included.
        SetText(text, m_builder.Clear().ConcatFormat(formatString, argument, numberFormat));
    }
    /// <summary>
    /// The overloads for two to eight arguments follow the same pattern. The IConvertible
    /// constraints keep each argument in its own type instead of object.
    /// </summary>
    public static void SetTextFormat<TArg1, TArg2>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, numberFormat));
    }
    public static void SetTextFormat<TArg1, TArg2, TArg3>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, TArg3 arg3, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible where TArg3 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, arg3, numberFormat));
    }
    public static void SetTextFormat<TArg1, TArg2, TArg3, TArg4>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible where TArg3 : System.IConvertible where TArg4 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, arg3, arg4, numberFormat));
    }
    public static void SetTextFormat<TArg1, TArg2, TArg3, TArg4, TArg5>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible where TArg3 : System.IConvertible where TArg4 : System.IConvertible where TArg5 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, arg3, arg4, arg5, numberFormat));
    }
    public static void SetTextFormat<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible where TArg3 : System.IConvertible where TArg4 : System.IConvertible where TArg5 : System.IConvertible where TArg6 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, arg3, arg4, arg5, arg6, numberFormat));
    }
    public static void SetTextFormat<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6, TArg7 arg7, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible where TArg3 : System.IConvertible where TArg4 : System.IConvertible where TArg5 : System.IConvertible where TArg6 : System.IConvertible where TArg7 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, arg3, arg4, arg5, arg6, arg7, numberFormat));
    }
    public static void SetTextFormat<TArg1, TArg2, TArg3, TArg4, TArg5, TArg6, TArg7, TArg8>(this TMP_Text text, string formatString, TArg1 arg1, TArg2 arg2, TArg3 arg3, TArg4 arg4, TArg5 arg5, TArg6 arg6, TArg7 arg7, TArg8 arg8, SimpleNumberFormat? numberFormat = null) where TArg1 : System.IConvertible where TArg2 : System.IConvertible where TArg3 : System.IConvertible where TArg4 : System.IConvertible where TArg5 : System.IConvertible where TArg6 : System.IConvertible where TArg7 : System.IConvertible where TArg8 : System.IConvertible
    {
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg1, arg2, arg3, arg4, arg5, arg6, arg7, arg8, numberFormat));
    }
    public static void SetTextFormat(this TMP_Text text, string formatString, NumericValue arg)
    {
        // The NumericValue overload takes no numberFormat.
        SetText(text, m_builder.Clear().ConcatFormat(formatString, arg));
    }
    public static void SetTextFormat(this TMP_Text text, string formatString, StringBuilder arg)
    {
        // The StringBuilder argument is wrapped in SubformatStringBuilder, so ConcatFormat
        // receives it as a format argument like any other.
        SetText(text, m_builder.Clear().ConcatFormat(formatString, new SubformatStringBuilder(arg)));
    }
    public static void SetTextValue(this TMP_Text text, string textString)
    {
        // Even a plain string is copied through the builder, so every path reaches TMP_Text
        // through the same SetText overload.
        SetText(text, m_builder.Clear().Append(textString));
    }
    public static void SetTextValue<TArg>(this TMP_Text text, TArg argument, FormatArgs args = default) where TArg : System.IConvertible
    {
        m_builder.Clear();
        // The value is written without a format string. args goes to ConcatValue unchanged and is
        // the default value when omitted.
        m_builder.ConcatValue(argument, args);
        SetText(text, m_builder);
    }
    /// <summary>
    /// Has no this parameter, so it is called as a static method. TextMeshProSubformatExtensions
    /// exposes it as extension methods.
    /// </summary>
    public static void SetTextFormattableValue<T>(TMP_Text text, T argument, FormatArgs args = default) where T : IFormattableValue
    {
        m_builder.Clear();
        // Write appends into the shared builder, which was cleared just before, so the text holds
        // only this value's output.
        argument.Write(args, m_builder);
        SetText(text, m_builder);
    }


    /// <summary>
    /// Every method here ends in this one call, so how the builder reaches TMP_Text can be changed
    /// in one place.
    /// </summary>
    private static void SetText(TMP_Text text, StringBuilder builder)
    {
        text.SetText(builder);
    }
}
