using System.Collections.Generic;

/// <summary>
/// Saved GameObjects looked up by their ObjectId.
/// </summary>
public class DataExplicitGameObjects : Data
{
    public List<DataGameObject> Objects = new List<DataGameObject>();
}
