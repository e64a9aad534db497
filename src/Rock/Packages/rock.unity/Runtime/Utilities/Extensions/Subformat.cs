/// <summary>Wraps a value that writes its own text, so it is told apart from plain values.</summary>
public readonly struct Subformat<T> where T : IFormattableValue
{
    public readonly T Data;

    public Subformat(T data)
    {
        Data = data;
    }

    public static implicit operator Subformat<T>(T data)
    {
        return new Subformat<T>(data);
    }
}
