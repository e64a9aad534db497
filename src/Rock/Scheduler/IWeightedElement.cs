/// <summary>
/// Gives an element a float weight that callers can read.
/// </summary>
public interface IWeightedElement
{
    float Weight { get; }
}
