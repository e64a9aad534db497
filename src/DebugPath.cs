using Rock.Unity;
using UnityEngine;


/// <summary>
/// Simple path drawer for debuugging movement.
/// </summary>
[ExecuteAlways]
public class DebugPath : MonoBehaviour
{
    /// <summary>
    /// Points which make up the path
    /// </summary>
    [NotNull, Tooltip("Transforms representing the path")]
    public Transform[] Path = EmptyArray<Transform>.Value;

    /// <summary>
    /// Connect last point to first
    /// </summary>
    [Tooltip("Connect last point to first")]
    public bool Close;

    /// <summary>
    /// Solid lines are rendered using cylinder
    /// </summary>
    [Tooltip("Solid lines are rendered using cylinder")]
    public bool Solid = true;

    /// <summary>
    /// Material for rendering in Solid mode
    /// </summary>
    [Tooltip("Material for rendering in Solid mode")]
    public Material SolidMaterial;

    /// <summary>
    /// Width of solid lines in meters
    /// </summary>
    [Tooltip("Width of solid lines in meters")]
    public float SolidWidth = 0.1f;

    /// <summary>
    /// Path color
    /// </summary>
    [ColorUsage(false, true)]
    public Color Color = Color.magenta;
}
