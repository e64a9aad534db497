/// <summary>
/// Marks a component whose state is saved and loaded; the data type comes from <see cref="IPersistentBehaviourBase{TData}"/>.
/// </summary>
public interface IPersistentBehaviour
{
}
