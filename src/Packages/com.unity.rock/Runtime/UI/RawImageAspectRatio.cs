using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///     Sets aspect ratio on UI AspectRatioFitter whenever size (rect) of the texture or transform changes.
///     Aspect ratio can be adjusted by changing values <see cref="m_extraWidth" /> and <see cref="m_extraHeight" />.
/// </summary>
[DisallowMultipleComponent]
[ExecuteAlways]
[RequireComponent(typeof(RectTransform))]
public class RawImageAspectRatio : UIBehaviour
{
    [SerializeField]
    private AspectRatioFitter m_aspect;
    [SerializeField]
    private RawImage m_image;
    [SerializeField]
    private int m_extraWidth;
    [SerializeField]
    private int m_extraHeight;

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
        if (m_aspect != null && m_image != null && m_image.texture != null)
            m_aspect.aspectRatio =
                (m_image.texture.width + m_extraWidth) / (float) (m_image.texture.height + m_extraHeight);
    }
}
