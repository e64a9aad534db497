using System.Collections.Generic;
using System;
using UnityEngine;
using System.Linq;

/// <summary>
/// Enabled debug shape categories
/// </summary>
public static class DebugShapeRenderer
{
    /// <summary>
    /// Currently enabled debug shape categories
    /// </summary>
    private static List<string> m_enabledCategories = new List<string>();

    /// <summary>
    /// All found debug shapes, must keep cached for performance because would impact way too much
    /// network fps tests (unity findobjectsoftype could take over 50ms, actually render / per
    /// camera 2ms).
    /// </summary>
    private static HashSetReader<DebugShape> m_cachedShapes = null;

    public static ListReader<string> EnabledCategories => m_enabledCategories;


    [RuntimeInitializeOnLoadMethod]
    private static void Init()
    {
        // Removing before adding keeps a single subscription if Init runs more than once.
        DevMode.Changed -= OnDevModeChanged;
        DevMode.Changed += OnDevModeChanged;
    }
    /// <summary>
    /// Initializes callbacks
    /// </summary>
    private static void OnDevModeChanged()
    {
        // Always unsubscribe first, so turning dev mode off stops rendering and turning it on
        // never adds a second handler.
        Camera.onPreCull -= OnCameraPreCull;
        if (DevMode.Enabled)
        {
            Camera.onPreCull += OnCameraPreCull;
            // Forces a fresh scene search after dev mode turns on.
            m_cachedShapes = null;
        }
    }
    /// <summary>
    /// Camera is about to render
    /// </summary>
    /// <param name="camera">Camera being rendered to</param>
    private static void OnCameraPreCull(Camera camera)
    {
        // Only game cameras draw shapes; scene view and preview cameras are skipped.
        if (camera.cameraType == CameraType.Game)
        {
            if (m_enabledCategories.Count > 0)
            {
                foreach (var shape in GetShapes())
                {
                    if (shape != null && shape.isActiveAndEnabled && IsCategoryEnabled(shape))
                    {
                        shape.Render(camera);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Gets all shapesor from cache
    /// </summary>
    /// <returns>All shapes in scene</returns>
    private static HashSetReader<DebugShape> GetShapes()
    {
        // The shape registry, when present, takes precedence. The scene search is only a fallback
        // and runs once until the cache is cleared.
        if (!DebugShape.Shapes.IsNull)
        {
            return DebugShape.Shapes;
        }
        if (m_cachedShapes.IsNull)
        {
            m_cachedShapes = new HashSet<DebugShape>(UnityEngine.Object.FindObjectsByType<DebugShape>(FindObjectsSortMode.None));
        }
        return m_cachedShapes;
    }
    /// <summary>
    /// Decides whether a shape category is enabled
    /// </summary>
    /// <param name="shape">Debug shape to check</param>
    /// <returns>True when category enabled</returns>
    private static bool IsCategoryEnabled(DebugShape shape)
    {
        // Matching ignores case, so "AI" and "ai" enable the same shapes.
        return m_enabledCategories.Contains(shape.Category, System.StringComparer.OrdinalIgnoreCase);
    }
    /// <summary>
    /// Sets enabled categories on all debug shapes (cached)
    /// </summary>
    /// <param name="categories">Debug categories to enable</param>
    public static void SetEnabledCategories(ListReader<string> categories)
    {

        m_enabledCategories.Clear();
        foreach (var category in categories)
        {
            m_enabledCategories.Add(category);
        }

        // The next render searches the scene again instead of using shapes found earlier.
        m_cachedShapes = null;
    }
}
