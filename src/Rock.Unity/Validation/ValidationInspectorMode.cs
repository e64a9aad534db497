/// <summary>
/// Never is an alias of None; Editor and Always take the values one and two.
/// </summary>
public enum ValidationInspectorMode
{
    None = 0x00,
    Never = None,
    Editor = 0x01,
    Always = 0x02
}
