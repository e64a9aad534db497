namespace Rock.Text
{
    /// <summary>A value that writes itself into a <see cref="TextBuilder" />.</summary>
    public interface ITextFormattable
    {
        void Format(TextBuilder output, StringSpan format);
    }
}
