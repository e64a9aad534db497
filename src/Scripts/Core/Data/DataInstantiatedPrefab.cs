/// <summary>
/// Saved state of a prefab instance; ObjectId is the prefab's <see cref="ExposedPrefab"/> text.
/// </summary>
public class DataInstantiatedPrefab : DataGameObject
{
}
