/// <summary>
/// Lets an implementer report through IsNull whether it counts as null.
/// </summary>
public interface INullable
{
    bool IsNull { get; }
}
