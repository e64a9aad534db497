/// <summary>
/// Converts between a typed value and PropertyStorage, reading the storage by readonly reference
/// and writing it through out.
/// </summary>
public interface IPropertyConverter<T>
{
    T GetValue(in PropertyStorage storage);
    void SetValue(T value, out PropertyStorage storage);
}
