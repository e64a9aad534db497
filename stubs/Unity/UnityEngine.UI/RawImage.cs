// Stand-in for Unity's uGUI UnityEngine.UI.RawImage: shows a texture on the graphic's quad.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        [SerializeField]
        private Texture m_Texture;

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                // This marks the graphic dirty even when the texture is unchanged, while Unity
                // returns early then.
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public override Texture mainTexture => m_Texture != null ? m_Texture : material != null && material.mainTexture != null ? material.mainTexture : s_WhiteTexture;
    }
}
