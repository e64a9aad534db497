using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A single UI item which represents a <see cref="Sprite"/>.
/// </summary>
public class SpriteItemUi : ItemElement<Sprite>
{
    [SerializeField]
    Image m_image;

    void Reset() => TryGetComponent(out m_image);

    public override void SetData(in Sprite data) => m_image.sprite = data;
}
