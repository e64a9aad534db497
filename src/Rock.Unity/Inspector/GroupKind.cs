/// <summary>
/// Group layout kinds: vertical, horizontal, or Any.
/// </summary>
public enum GroupKind
{
    Any,
    Vertical,
    Horizontal,
}
