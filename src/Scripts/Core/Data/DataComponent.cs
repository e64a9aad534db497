/// <summary>
/// Saved state of one persistent component.
/// </summary>
public class DataComponent : Data
{
}
