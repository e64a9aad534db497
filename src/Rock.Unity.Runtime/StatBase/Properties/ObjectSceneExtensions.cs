using UnityEngine;

/// <summary>Scene membership of engine objects.</summary>
public static class ObjectSceneExtensions
{
    /// <summary>True for a GameObject or Component that lives in a valid scene; false for assets and null.</summary>
    public static bool IsInScene(this Object obj)
    {
        var go = obj as GameObject;
        if (go == null && obj is Component component && component != null)
            go = component.gameObject;

        return go != null && go.scene.IsValid();
    }
}
