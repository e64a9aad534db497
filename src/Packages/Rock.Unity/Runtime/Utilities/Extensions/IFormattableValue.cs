using System.Text;

/// <summary>A value that writes its own text.</summary>
public interface IFormattableValue
{
    void Write(FormatArgs args, StringBuilder result);
}
