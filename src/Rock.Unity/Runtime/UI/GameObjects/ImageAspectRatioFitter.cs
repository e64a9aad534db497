/*
 * Keeps an AspectRatioFitter's ratio equal to an Image's preferred size plus fixed padding. It
 * recomputes when enabled and whenever the RectTransform's size changes, in edit mode too.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[DisallowMultipleComponent]
[ExecuteAlways]
[RequireComponent(typeof(RectTransform))]
public class ImageAspectRatio : UIBehaviour
{
    [SerializeField] private AspectRatioFitter m_aspect;
    [SerializeField] private Image             m_image;
    [SerializeField] private int               m_extraWidth;
    [SerializeField] private int               m_extraHeight;

    protected override void OnEnable()
    {
        base.OnEnable();
        UpdateAspect();
    }

    protected override void OnRectTransformDimensionsChange()
    {
        UpdateAspect();
    }

    private void UpdateAspect()
    {
        if (m_aspect != null && m_image != null)
        {
            // Padding is added before dividing: preferred 100×50 with extras 20 and 10 gives
            // 120/60 = 2.
            m_aspect.aspectRatio = (m_image.preferredWidth + m_extraWidth) / (m_image.preferredHeight + m_extraHeight);
        }
    }
}
