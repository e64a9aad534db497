/*
 * Shows and hides a tooltip element on hover and selection events, filtered by the Activation
 * flags. On first show, the element is reused if it is in this object's scene; otherwise a copy is
 * made under this transform. OnInitialize then runs once, and UpdateContent runs on every show,
 * where a false result keeps the element hidden. m_isActive holds the requested state, so Refresh
 * can re-run content and placement while the tooltip is shown.
 */
using Rock.Unity;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Serialization;

/// <summary>
///     Tooltip component on the gameobject, element of the ui to serve those components.
///     Component's reference points to element that shows tooltip; this gameobject will be instantiated when needed.
///     Element can be set in the scene and hidden to act as template to instantiate new - in case of prefab put it into
///     the scene.
/// </summary>
public class Tooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
{
    [Tooltip("Tooltip element, scene object of prefab")]
    [NotNull]
    [FormerlySerializedAs("Tooltip")]
    public GameObject TooltipElement;

    public ActivationFlags Activation = ActivationFlags.Everything;

    public RectTransform.Edge Alignment = RectTransform.Edge.Top;
    public float AlignmentDistance = 18;
    public bool Align;
    private GameObject m_instance;
    private bool m_isActive;
    public GameObject ElementInstance => m_instance;

    public bool IsActive => m_isActive;

    protected virtual void OnDisable()
    {
        HideTooltip();
    }

    protected virtual void OnDestroy()
    {
        // Only instantiated copies are destroyed, and a scene element reused as the instance is
        // left in place.
        if (m_instance != null && m_instance != TooltipElement)
        {
            Destroy(m_instance);
            m_instance = null;
        }
    }

    protected virtual void OnInitialize()
    {
    }

    protected virtual bool UpdateContent()
    {
        return true;
    }

    public void Refresh()
    {
        if (m_isActive)
            ShowTooltip();
    }

    private void ShowTooltip()
    {
        if (m_instance == null)
        {
            // An element in the same scene becomes the single instance. Anything else, such as a
            // prefab asset, is copied under this transform.
            m_instance = TooltipElement.scene == gameObject.scene
                ? TooltipElement
                : Instantiate(TooltipElement, transform);
            m_instance.SetActive(false);
            OnInitialize();
        }

        if (UpdateContent())
        {
            UpdatePlacement();
            m_instance.SetActive(true);
        }
        else
            m_instance.SetActive(false);

        // This is set even when UpdateContent returned false, so a later Refresh retries the
        // content while the tooltip is still requested.
        m_isActive = true;
    }

    public void HideTooltip()
    {
        if (m_instance != null)
            m_instance.SetActive(false);
        m_isActive = false;
    }

    protected void UpdatePlacement()
    {
        if (Align)
            switch (Alignment)
            {
                case RectTransform.Edge.Left:
                    SetPlacement(-1, 0, AlignmentDistance);
                    break;
                case RectTransform.Edge.Right:
                    SetPlacement(1, 0, AlignmentDistance);
                    break;
                case RectTransform.Edge.Bottom:
                    SetPlacement(0, -1, AlignmentDistance);
                    break;
                default:
                    SetPlacement(0, 1, AlignmentDistance);
                    break;
            }
    }

    protected void SetPlacement(float horizontal, float vertical, float distance)
    {
        // The element must have a RectTransform, and m_instance must already be set, which
        // ShowTooltip does before it calls UpdatePlacement.
        var tooltip = (RectTransform) m_instance.transform;
        // The anchor sits on this rect's chosen edge and the pivot on the tooltip's opposite side.
        // For Right (1,0), the anchor is (1,0.5), the pivot (0,0.5) and the offset (distance,0),
        // so the tooltip's left edge sits distance units past the right edge.
        tooltip.pivot = new Vector2(-horizontal * .5f + .5f, -vertical * .5f + .5f);

        tooltip.anchorMin = new Vector2(horizontal * .5f + .5f, vertical * .5f + .5f);
        tooltip.anchorMax = new Vector2(horizontal * .5f + .5f, vertical * .5f + .5f);

        var position = Vector2.zero;
        position.x += distance * horizontal;
        position.y += distance * vertical;

        tooltip.anchoredPosition = position;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Hovering does not show the tooltip while something is being dragged.
        if (eventData.pointerDrag == null && Activation.HasFlags(ActivationFlags.MouseOver)) ShowTooltip();
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (Activation.HasFlags(ActivationFlags.MouseOver)) HideTooltip();
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (MatchesFlags(eventData, Activation))
            ShowTooltip();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        // Any select flag turns on hiding at deselect, whatever kind of event caused the
        // selection.
        if ((Activation & ActivationFlags.SelectByAny) != 0) HideTooltip();
    }

    private static bool MatchesFlags(BaseEventData selectEventData, ActivationFlags selectFlags)
    {
        // With SelectByAny not matched, the event's runtime type decides: PointerEventData for
        // mouse, AxisEventData for navigation, and exactly BaseEventData, not a subclass, for
        // base.
        if (selectFlags.HasFlags(ActivationFlags.SelectByAny) ||
            selectFlags.HasFlags(ActivationFlags.SelectByMouse) && selectEventData is PointerEventData ||
            selectFlags.HasFlags(ActivationFlags.SelectByNavigation) && selectEventData is AxisEventData ||
            selectFlags.HasFlags(ActivationFlags.SelectByBase) && selectEventData.GetType() == typeof(BaseEventData))
            return true;

        return false;
    }

    [Flags]
    public enum ActivationFlags
    {
        None = 0x0,
        MouseOver = 0x1,
        SelectByMouse = 0x2,
        SelectByNavigation = 0x4,
        SelectByBase = 0x8,
        SelectByAny = SelectByMouse | SelectByNavigation | SelectByBase,
        /// <summary>
        /// The value -1 sets every bit, so Everything includes each flag above.
        /// </summary>
        Everything = -1
    }
}
