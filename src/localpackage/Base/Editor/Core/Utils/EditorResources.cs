using UnityEngine;

/// <summary>
/// Utility class for accessing core editor resources.
/// </summary>
public static class EditorResources {
    public static Mesh CubeMesh = null;
    public static Mesh SphereMesh = null;
    public static Mesh CylinderMesh = null;
    public static Mesh ConeMesh = null;

    public static bool IsModSDK = false;

    public static string ContentRoot = "Assets";
    public static string Path = "Assets/Editor";
}
