/*
 * Supplies a height to Unity's layout system that keeps an Image's sprite aspect ratio at the
 * element's current width. Width, flexible sizes and, unless enabled, min height are left
 * unspecified by returning -1. A layoutPriority of 1 lets these values outrank the ones the Image
 * itself reports. Each enable, disable, parent change or animation update queues a layout rebuild
 * through SetDirty, so a parent layout group re-reads the values.
 */
using Rock.Unity;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
///     Place on Image GameObject.
///
///     Controls the size of the image;
///     When the image is in layout group, the size will adapt to the size of the sprite.
///     With anchor and pivot you can control horizontal/vertical attachment of the image.
/// </summary>
[DisallowMultipleComponent]
[ExecuteInEditMode]
[RequireComponent(typeof(RectTransform), typeof(Image))]
public class ImageLayoutElement : UIBehaviour, ILayoutElement
{
    [SerializeField]
    private int m_LayoutPriority = 1;

    [SerializeField]
    [Tooltip("When enabled, sets image preferred height to preserve aspect ratio.")]
    private bool m_preferredHeight = true;

    [SerializeField]
    [Tooltip("When enabled, sets image min height to preserve aspect ratio.")]
    private bool m_minHeight;

    [NotNull]
    [SerializeField]
    private Image m_image;

    public virtual float minWidth => -1;

    /// <summary>
    /// Uses the same formula as preferredHeight, and the positive-width check keeps it from
    /// dividing by zero.
    /// </summary>
    public virtual float minHeight => m_minHeight && Image.preferredWidth > 0 ? Rect.sizeDelta.x * Image.preferredHeight / Image.preferredWidth : -1;

    public virtual float preferredWidth => -1;

    /// <summary>
    /// Height is width × spriteHeight / spriteWidth; for example, a sizeDelta.x of 200 with a
    /// 100×50 sprite gives 100. sizeDelta.x equals the width only when the horizontal anchors
    /// coincide.
    /// </summary>
    public virtual float preferredHeight => m_preferredHeight && Image.preferredWidth > 0 ? Rect.sizeDelta.x * Image.preferredHeight / Image.preferredWidth : -1;

    public virtual float flexibleWidth => -1;

    public virtual float flexibleHeight => -1;

    public virtual int layoutPriority
    {
        get => m_LayoutPriority;
        set
        {
            if (SetStruct(ref m_LayoutPriority, value))
                SetDirty();
        }
    }

    public Image Image => m_image;

    public RectTransform Rect => (RectTransform)transform;

    private static bool SetStruct<T>(ref T currentValue, T newValue) where T : struct
    {
        if (EqualityComparer<T>.Default.Equals(currentValue, newValue))
            return false;

        currentValue = newValue;
        return true;
    }

    public virtual void CalculateLayoutInputHorizontal()
    {
    }

    public virtual void CalculateLayoutInputVertical()
    {
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        SetDirty();
    }

    protected override void OnDisable()
    {
        // This runs before base.OnDisable so that IsActive still returns true and the rebuild is
        // actually queued.
        SetDirty();
        base.OnDisable();
    }

    protected override void OnTransformParentChanged()
    {
        SetDirty();
    }

    protected override void OnDidApplyAnimationProperties()
    {
        SetDirty();
    }

    protected override void OnBeforeTransformParentChanged()
    {
        SetDirty();
    }

    protected void SetDirty()
    {
        if (IsActive())
            LayoutRebuilder.MarkLayoutForRebuild(transform as RectTransform);
    }
}
