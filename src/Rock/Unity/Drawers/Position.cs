/// <summary>
/// Where a displayed member is placed.
/// </summary>
public enum Position
{
    Middle,
}
