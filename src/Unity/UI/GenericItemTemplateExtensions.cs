/*
 * Sets the override sprite of the first Image, or the text of the first TMP_Text, among an
 * element's exposed components, and does nothing when no such component exists.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Common methods to affect UI items.
/// </summary>
public static class GenericItemTemplateExtensions
{
    public static void SetImage(this GenericItemElement element, Sprite sprite)
    {
        if (element.TryGet<Image>(out var image))
        {
            image.overrideSprite = sprite;
        }
    }

    public static void SetText(this GenericItemElement element, string text)
    {
        if (element.TryGet<TMP_Text>(out var textLabel))
        {
            textLabel.text = text;
        }
    }
}
