/// <summary>
/// Message severity for a help box: none, info, warning or error.
/// </summary>
public enum HelpBoxMessageType
{
    None,
    Info,
    Warning,
    Error,
}
