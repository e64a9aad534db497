/*
 * Keeps a tooltip panel within its root canvas and shows the edge pointer that matches its pivot.
 * Awake caches the root canvas and the starting scale, and OnEnable captures the offsets.
 * LateUpdate then optionally cancels the parent's scale and optionally shifts the pivot to pull
 * the panel on screen. Finally it toggles and anchors the four edge children from the pivot.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
///     Tooltip components goes on top of the hierarchy on the same level as canvas so its position can be freely adjusted.
///     May contain graphical components such as images and text components.
/// </summary>
[RequireComponent(typeof(RectTransform))]
public class TooltipElement : UIBehaviour
{
    // references
    public RectTransform Top;
    public RectTransform Bottom;
    public RectTransform Left;
    public RectTransform Right;
    // settings
    public float EdgeDistance = 10;
    public bool MoveIntoScreen;
    public bool FixedScale;
    // data
    private Canvas m_canvas;
    private bool m_resizing;
    private Vector3 m_defaultScale;
    private Rect m_offset;
    private static readonly Vector3[] m_corners = new Vector3[4];

    protected override void Awake()
    {
        // Needs a Canvas on this object or on a parent when Awake runs.
        m_canvas = GetComponentInParent<Canvas>().rootCanvas;
        m_defaultScale = transform.localScale;
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        var rectTransform = (RectTransform) transform;
        m_offset.min = rectTransform.offsetMin;
        m_offset.max = rectTransform.offsetMax;
    }

    private void LateUpdate()
    {
        if (FixedScale)
        {
            // Divides by the parent's vertical world scale only. With a lossyScale.y of 2,
            // invScale is 0.5, which halves both the local scale and the stored offsets so the
            // on-screen size stays as authored.
            var invScale = 1 / transform.parent.lossyScale.y;
            transform.localScale = m_defaultScale * invScale;

            var rectTransform = (RectTransform) transform;
            rectTransform.offsetMin = m_offset.min * invScale;
            rectTransform.offsetMax = m_offset.max * invScale;
        }

        if (MoveIntoScreen)
            MoveIntoCanvas();

        Apply();
    }

    private void Apply()
    {
        var rectTransform = (RectTransform) transform;
        // The comparisons are exact, so only a pivot of exactly 0 or 1 on an axis shows that edge
        // child; an in-between pivot hides both children on that axis.
        Bottom.gameObject.SetActive(rectTransform.pivot.y == 0);
        Top.gameObject.SetActive(rectTransform.pivot.y == 1);
        Left.gameObject.SetActive(rectTransform.pivot.x == 0);
        Right.gameObject.SetActive(rectTransform.pivot.x == 1);

        Bottom.anchorMin = Bottom.anchorMax = rectTransform.pivot;
        Top.anchorMin = Top.anchorMax = rectTransform.pivot;
        Left.anchorMin = Left.anchorMax = rectTransform.pivot;
        Right.anchorMin = Right.anchorMax = rectTransform.pivot;
    }

    private void MoveIntoCanvas()
    {
        var rectTransform = (RectTransform) transform;
        // Skips zero-sized rects, which would divide by zero below, as well as reentrant calls and
        // edit mode.
        if (rectTransform.sizeDelta.x == 0 || rectTransform.sizeDelta.y == 0 || m_resizing || !Application.isPlaying)
            return;

        m_resizing = true;
        try
        {
            // calculate position
            rectTransform.GetWorldCorners(m_corners);
            for (var i = 0; i < 4; i++)
                m_corners[i] = m_canvas.transform.InverseTransformPoint(m_corners[i]);
            var min = m_corners[0];
            var max = min;
            for (var i = 1; i < 4; i++)
            {
                min = Vector3.Min(min, m_corners[i]);
                max = Vector3.Max(max, m_corners[i]);
            }

            var rect = ((RectTransform) m_canvas.transform).rect;
            rect = rect.Inflate(-EdgeDistance);
            // move into screen
            var adjustmentAmount = Vector2.zero;
            if (min.x < rect.xMin)
                adjustmentAmount.x = rect.xMin - min.x;
            else if (max.x > rect.xMax) adjustmentAmount.x = rect.xMax - max.x;

            if (min.y < rect.yMin)
                adjustmentAmount.y = rect.yMin - min.y;
            else if (max.y > rect.yMax) adjustmentAmount.y = rect.yMax - max.y;

            // adjust pivot if offset was made (final position and pivot adjustment don't cancel out)
            if (adjustmentAmount.sqrMagnitude > 0.0001f)
                rectTransform.pivot -= adjustmentAmount / rectTransform.sizeDelta;
        }
        finally
        {
            m_resizing = false;
        }
    }
}
