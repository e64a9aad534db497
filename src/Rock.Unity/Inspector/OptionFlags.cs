/// <summary>
/// Option values, with HideFoldout as the single set bit beside None.
/// </summary>
public enum OptionFlags
{
    None = 0,
    HideFoldout = 1,
}
