/*
 * Extension methods for editor-style asset queries on Unity objects; all return fixed values
 * except the prefab check, which tests the object's scene validity.
 */
using UnityEngine;

public static class ObjectEditorExtensions
{
    public static bool IsPersistent(this Object obj) { return false; }
    /// <summary>
    /// IsPreviewScene always returns false, so this equals IsPrefab.
    /// </summary>
    public static bool IsPrefabOrPreviewScene(this GameObject gameObject) { return gameObject.IsPrefab() || gameObject.IsPreviewScene(); }
    /// <summary>
    /// Objects whose scene is invalid, such as prefab assets not loaded into a scene, count as
    /// prefabs.
    /// </summary>
    public static bool IsPrefab(this GameObject obj) { return !obj.scene.IsValid(); }
    public static bool IsPreviewScene(this GameObject obj) { return false; }

    public static string GetAssetPath(this Object obj) { return string.Empty; }
    public static GameObject GetPrefabParent(this GameObject obj) { return null; }
}
