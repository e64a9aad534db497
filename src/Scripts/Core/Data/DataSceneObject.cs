/// <summary>
/// Saved state of a scene object; ObjectId is its scene reference text.
/// </summary>
public class DataSceneObject : DataGameObject
{
}
