/// <summary>
/// Lets an implementer answer whether a save should happen now.
/// </summary>
public interface IPersistentSaveCondition
{
    bool ShouldSave();
}
