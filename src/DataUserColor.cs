using UnityEngine;

/// <summary>
/// Component with user color data
/// </summary>
public class DataUserColor : DataComponent
{
    /// <summary>
    /// Any user color, e.g. unit team color
    /// </summary>
    public Color Color;
}
