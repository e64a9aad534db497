/// <summary>
/// Creates a NetworkSerializer for any type T derived from TBase; the interface is contravariant in
/// TBase.
/// </summary>
public interface INetworkSerializerFactory<in TBase>
{
    NetworkSerializer<T> CreateDerived<T>() where T : TBase;
}
