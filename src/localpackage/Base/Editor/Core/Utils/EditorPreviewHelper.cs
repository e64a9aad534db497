using Rock;
using UnityEngine;

public static class EditorPreviewHelper {
    /// <summary>
    /// Retrieves the preview prefab (or creates a default one).
    /// </summary>
    public static GameObject GetPrefab(string prefsKey, string defaultPrefabLabel) { return null; }

    /// <summary>
    /// Records the given game object to be a preview prefab.
    /// </summary>
    public static void SetPrefab(string prefsKey, GameObject previewPrefab) { }

    /// <summary>
    /// Deletes the recorded preview prefab.
    /// </summary>
    public static void ResetPrefab(string prefsKey) { }

    /// <summary>
    /// Instantiates a given preview prefab at the origin.
    /// </summary>
    public static GameObject ShowPreview(GameObject previewPrefab, Transform container) { return null; }

    /// <summary>
    /// Hides/Destroys previously instantiated previews underneath a container.
    /// </summary>
    public static void HidePreviews(Transform container) { }
}
