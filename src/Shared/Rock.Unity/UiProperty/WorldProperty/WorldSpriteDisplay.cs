using UnityEngine;

/// <summary>
/// Updates assigned sprite renderer when Sprite value of bound game property changes
/// </summary>
[RequireComponent(typeof(SpriteRenderer))]
[ReadOnlyUiProperty]
public class WorldSpriteDisplay : SpriteUiProperty
{
    #region Configuration

    /// <summary>
    /// Sprite used when assigned sprite is null
    /// </summary>
    [Tooltip("Sprite used when assigned sprite is null")]
    public Sprite NullSprite;

    /// <summary>
    /// Object which is enabled when sprite is null
    /// </summary>
    [Tooltip("Object which is enabled when sprite is null")]
    public GameObject NullSpriteDisplay;

    #endregion

    private SpriteRenderer m_renderer;

    private void Awake()
    {
        m_renderer = GetComponent<SpriteRenderer>();
        UpdateSprite();
    }

    protected override void UpdateDisplay()
    {
        if (m_renderer != null)
            UpdateSprite();
    }

    private void UpdateSprite()
    {
        m_renderer.sprite = Value != null ? Value : NullSprite;
        if (NullSpriteDisplay != null)
            NullSpriteDisplay.SetActive(Value == null);
    }
}
