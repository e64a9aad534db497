using Rock.Unity;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A simple UI context menu, if created as child of anything else cannot be used, due to canvases
/// limitations, so must be placed at top level.<br/>
/// Should be placed as not active when used in prefabs (GameObject / RectTransform / Canvas)
/// </summary>
public class ContextMenuUi : MonoBehaviour
{
    /// <summary>
    /// Child canvas with actual content (as canvas is represenatation then could break
    /// auto-resolution).
    /// </summary>
    [SerializeField, NotNull]
    private Canvas m_content;
    /// <summary>
    /// Optional blocker, when selected input is backed by an other panel to capture any
    /// events outside the contextual menu
    /// </summary>
    [SerializeField]
    private Canvas m_blocker;
    /// <summary>
    /// Temporary list to avoid allocations when looking for parent canvas
    /// </summary>
    private static List<Canvas> m_tmpList = new List<Canvas>();
    /// <summary>
    /// Shows the contextual menu
    /// </summary>
    private void OnEnable()
    {
        // A parent canvas is required. With none, GetRootCanvas returns null and its sorting layer
        // cannot be read.
        Canvas canvas = GetRootCanvas();
        m_content.sortingLayerID = canvas.sortingLayerID;
        ShowBlocker(canvas);
    }
    /// <summary>
    /// Hides the contextual menu
    /// </summary>
    private void OnDisable()
    {
        HideBlocker();
    }
    /// <summary>
    /// Shows the menu
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
    }
    /// <summary>
    /// Hides the menu
    /// </summary>
    public void Hide()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Shows blocker if set
    /// </summary>
    /// <param name="rootCanvas">Root canvas to show onto</param>
    protected virtual void ShowBlocker(Canvas rootCanvas)
    {
        if (m_blocker != null)
        {
            m_blocker.overrideSorting = true;
            m_blocker.sortingLayerID = m_content.sortingLayerID;
            // One below the content, the blocker catches clicks outside the menu while the menu
            // itself stays on top.
            m_blocker.sortingOrder = m_content.sortingOrder - 1;
            // The blocker is moved under the root canvas with worldPositionStays false, so its
            // anchors refer to the root canvas rect.
            m_blocker.transform.SetParent(rootCanvas.transform, false);
            if (m_blocker.transform is RectTransform rt)
            {
                // Anchors from 0 to 1 with a zero sizeDelta stretch the blocker over the whole
                // root canvas.
                rt.anchorMin = Vector3.zero;
                rt.anchorMax = Vector3.one;
                rt.sizeDelta = Vector2.zero;
            }
            m_blocker.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Hides blocker if set
    /// </summary>
    protected virtual void HideBlocker()
    {
        if (m_blocker != null)
        {
            m_blocker.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Gest root most parent canvas
    /// </summary>
    /// <returns>Root most parent canvas or null if none is found</returns>
    private Canvas GetRootCanvas()
    {
        // The list is static and shared by all instances.
        using (m_tmpList.Temporary())
        {
            // The results start at this object and go upward, and inactive canvases are excluded.
            GetComponentsInParent<Canvas>(false, m_tmpList);
            if (m_tmpList.Count == 0)
            {
                return null;
            }
            foreach (Canvas canvas in m_tmpList)
            {
                if (canvas.isRootCanvas)
                {
                    return canvas;
                }
            }
            // If no canvas reports itself as root, the farthest ancestor found is used.
            return m_tmpList[m_tmpList.Count - 1];
        }
    }
}
