using System.Text;
using UnityEngine;

/// <summary>Base class for property formatters. This class is intended to customize property values..</summary>
public abstract class PropertyFormatter : ScriptableObject
{
    /// <summary>Format value into output.</summary>
    /// <param name="value">Property value to be formatted.</param>
    /// <param name="format">Format string.</param>
    /// <param name="output">Destination.</param>
    public abstract void Format(PropertyValue value, string format, StringBuilder output);
}
