/*
 * Shows one texture as a UI quad and, while enabled, asks Unity's mipmap streaming for every mip
 * level of a streaming Texture2D. The texture setter, OnEnable and OnDisable pair LoadMipMaps with
 * UnloadMipMaps, so a request is held only while the component is active. The request is released
 * when the component is disabled or the texture is replaced. OnPopulateMesh builds four vertices
 * from the pixel-adjusted rect, with UVs taken from uvRect. With no texture set, mainTexture falls
 * back to the material's texture or the white texture.
 */
using UnityEngine;
using UnityEngine.Sprites;
using UnityEngine.Serialization;

namespace UnityEngine.UI
{
    /// <summary>
    /// Displays a texture and requests its full mipmap chain while enabled.
    /// </summary>
    [AddComponentMenu("UI/Streaming Image", 13)]
    [RequireComponent(typeof(CanvasRenderer))]
    public class StreamingImage : MaskableGraphic
    {
        /// <summary>
        /// Any Texture can be assigned, but mip requests apply only to a Texture2D with
        /// streamingMipmaps on.
        /// </summary>
        [SerializeField]
        private Texture m_Texture;

        /// <summary>
        /// Actual texture being shown on the StreamingImage.
        /// </summary>
        public override Texture mainTexture => m_Texture == null ? (material != null && material.mainTexture != null ? material.mainTexture : s_WhiteTexture) : m_Texture;

        /// <summary>
        /// Texture to be used.
        /// </summary>
        public Texture texture
        {
            get
            {
                return m_Texture;
            }

            set
            {
                // Returning early avoids releasing and then re-requesting the same texture's mips
                // and dirtying the graphic for nothing.
                if (m_Texture == value) return;

                // The old texture's request must be released before the swap, or its level-0
                // request would stay set after this image stops using it.
                if (isActiveAndEnabled) UnloadMipMaps();
                m_Texture = value;
                // When inactive, no request is made here; OnEnable makes it later.
                if (isActiveAndEnabled) LoadMipMaps();

                // Both the vertices and the material are dirtied, because the texture feeds the UV
                // scale and the material's texture.
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        [SerializeField]
        private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        /// <summary>
        /// UV rectangle used by the texture.
        /// </summary>
        public Rect uvRect
        {
            get
            {
                return m_UVRect;
            }

            set
            {
                if (m_UVRect == value) return;
                m_UVRect = value;
                SetVerticesDirty();
            }
        }

        protected StreamingImage()
        {
            // Turning this off makes Graphic build the mesh through OnPopulateMesh(VertexHelper).
            useLegacyMeshGeneration = false;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            LoadMipMaps();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            UnloadMipMaps();
        }

        private void LoadMipMaps()
        {
            var texture = m_Texture as Texture2D;
            if (texture != null && texture.streamingMipmaps)
            {
                // A level other than -1 means another requester already set one; the error is
                // logged, but level 0 is still forced below.
                if (texture.requestedMipmapLevel != -1)
                    Debug.LogError("Texture2D.requestedMipmapLevel is not -1, streaming of this texture is already handled by something else", texture);
                // Level 0 is the full-resolution mip, so this asks for the whole chain.
                texture.requestedMipmapLevel = 0;
            }
        }

        private void UnloadMipMaps()
        {
            var texture = m_Texture as Texture2D;
            if (texture != null && texture.streamingMipmaps)
            {
                // Clearing hands the choice of mip level back to the streaming system.
                texture.ClearRequestedMipmapLevel();
            }
        }

        /// <summary>
        /// Sets the size of the StreamingImage to its default size.
        /// </summary>
        public override void SetNativeSize()
        {
            Texture curTexture = mainTexture;
            if (curTexture != null)
            {
                // Example: a 512x256 texture with a uvRect of width 0.5 and height 1 gives w = 256
                // and h = 256.
                int w = Mathf.RoundToInt(curTexture.width * uvRect.width);
                int h = Mathf.RoundToInt(curTexture.height * uvRect.height);
                // Collapsing the anchors to one point makes sizeDelta the absolute size.
                rectTransform.anchorMax = rectTransform.anchorMin;
                rectTransform.sizeDelta = new Vector2(w, h);
            }
        }

        /// <summary>
        /// Update the UI renderer mesh.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            var texture = mainTexture;
            // The mesh is cleared first, so a null texture yields an empty mesh.
            vh.Clear();
            if (texture != null)
            {
                var rect = GetPixelAdjustedRect();
                // v packs the rect as (xMin, yMin, xMax, yMax).
                var v = new Vector4(rect.x, rect.y, rect.x + rect.width, rect.y + rect.height);

                // width times texelSize.x is width times 1/width, normally 1, so the UVs are the
                // uvRect corners as given.
                var scaleX = texture.width * texture.texelSize.x;
                var scaleY = texture.height * texture.texelSize.y;

                var color32 = color;

                // Vertices run bottom-left, top-left, top-right, bottom-right, and each takes the
                // matching uvRect corner as its UV.
                vh.AddVert(new Vector3(v.x, v.y), color32, new Vector2(m_UVRect.xMin * scaleX, m_UVRect.yMin * scaleY));
                vh.AddVert(new Vector3(v.x, v.w), color32, new Vector2(m_UVRect.xMin * scaleX, m_UVRect.yMax * scaleY));
                vh.AddVert(new Vector3(v.z, v.w), color32, new Vector2(m_UVRect.xMax * scaleX, m_UVRect.yMax * scaleY));
                vh.AddVert(new Vector3(v.z, v.y), color32, new Vector2(m_UVRect.xMax * scaleX, m_UVRect.yMin * scaleY));

                // Two triangles, 0-1-2 and 2-3-0, cover the quad.
                vh.AddTriangle(0, 1, 2);
                vh.AddTriangle(2, 3, 0);
            }
        }

        /// <summary>
        /// Update the renderer's material.
        /// </summary>
        protected override void OnDidApplyAnimationProperties()
        {
            // An animation may change the color, which is a vertex attribute, or material values,
            // so both are dirtied.
            SetMaterialDirty();
            SetVerticesDirty();
        }
    }
}
