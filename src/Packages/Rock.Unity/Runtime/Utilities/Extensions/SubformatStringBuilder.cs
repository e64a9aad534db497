using System.Text;

/// <summary>A StringBuilder used as a format argument: its content is copied as is.</summary>
public readonly struct SubformatStringBuilder
{
    public readonly StringBuilder Builder;

    public SubformatStringBuilder(StringBuilder builder)
    {
        Builder = builder;
    }
}
