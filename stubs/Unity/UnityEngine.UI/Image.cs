// Stand-in for Unity's uGUI UnityEngine.UI.Image: sprite and override sprite; preferred size from the sprite (simple quad mesh).
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        /// <summary>Pixels per unit of the canvas (Unity's default reference).</summary>
        private const float ReferencePixelsPerUnit = 100f;

        [SerializeField]
        private Sprite m_Sprite;
        private Sprite m_OverrideSprite;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                m_Sprite = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        /// <summary>Shown instead of sprite when set; reads back the sprite shown.</summary>
        public Sprite overrideSprite
        {
            get { return ActiveSprite; }
            set
            {
                m_OverrideSprite = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        private float m_FillAmount = 1f;

        /// <summary>Filled part of the image, clamped to [0, 1].</summary>
        public float fillAmount
        {
            get { return m_FillAmount; }
            set { m_FillAmount = Mathf.Clamp01(value); }
        }

        private Sprite ActiveSprite => m_OverrideSprite != null ? m_OverrideSprite : m_Sprite;

        public override Texture mainTexture => ActiveSprite != null ? ActiveSprite.texture : s_WhiteTexture;

        public float preferredWidth => ActiveSprite != null ? ActiveSprite.rect.width * ReferencePixelsPerUnit / ActiveSprite.pixelsPerUnit : 0f;

        public float preferredHeight => ActiveSprite != null ? ActiveSprite.rect.height * ReferencePixelsPerUnit / ActiveSprite.pixelsPerUnit : 0f;
    }
}
