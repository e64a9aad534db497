namespace Rock.Text
{
    /// <summary>Writes the arguments of <see cref="TextBuilder.AppendFormat" />.</summary>
    public interface IArgumentProvider
    {
        void WriteArgument(StringSpan argumentName, TextBuilder output, StringSpan formatString);
    }
}
