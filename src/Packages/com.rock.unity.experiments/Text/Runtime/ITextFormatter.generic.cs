namespace Rock.Text
{
    /// <summary>Writes values of type <typeparamref name="T" /> as text.</summary>
    public interface ITextFormatter<T> : ITextFormatter
    {
        void Format<TValue>(TValue value, TextBuilder output, StringSpan format) where TValue : T;
    }
}
