/*
 * A read-only sprite property shown through the Image's overrideSprite, so a null value lets the
 * Image's own sprite show.
 */
using UnityEngine;
using UnityEngine.UI;
using Rock.Unity;

[ReadOnlyUiProperty]
public class UiSpriteDisplay : SpriteUiProperty
{
    [SerializeField, NotNull]
    private Image m_image;

    void Reset()
    {
        m_image = GetComponent<Image>();
    }

    protected override void UpdateDisplay()
    {
        m_image.overrideSprite = Value;
    }
}
