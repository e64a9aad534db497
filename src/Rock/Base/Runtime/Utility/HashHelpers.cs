/// <summary>
/// Deterministic hash combining (stable across runs and machines, unlike System.HashCode).
/// </summary>
public static class HashHelpers
{
    public static int Combine(int h1, int h2)
    {
        unchecked
        {
            return ((h1 << 5) + h1) ^ h2;
        }
    }
}
