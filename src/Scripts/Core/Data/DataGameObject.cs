using System.Collections.Generic;

/// <summary>
/// Saved state of a GameObject: its id, active state, reference id and the data of its persistent components.
/// </summary>
public class DataGameObject : Data
{
    public string ObjectId;
    public bool IsEnabled;
    public int ReferenceId;
    public List<DataComponent> Components = new List<DataComponent>();

    public bool HasComponents => Components != null && Components.Count > 0;
}
