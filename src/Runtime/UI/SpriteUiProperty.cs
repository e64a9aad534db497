using UnityEngine;

/// <summary>
///     Simple image on ui.
/// </summary>
public abstract class SpriteUiProperty : UiPropertyClass<Sprite>
{
}
